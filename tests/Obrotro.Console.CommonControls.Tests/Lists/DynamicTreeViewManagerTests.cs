/*
 * Checks DynamicTreeViewManager's argument check, thread check, disposal and expander
 * registration, and how a TreeItemViewModel with a placeholder child expands. Each test uses a
 * container from TestContainer, which registers the current thread's dispatcher. Node is a bare
 * TreeItemViewModel subclass that serves as an expander key.
 */
using System;
using System.Collections.Generic;
using Obrotro.Console.CommonControls.TreeViewSupport;
using Unity;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Lists
{
    public class DynamicTreeViewManagerTests
    {
        private readonly IUnityContainer _container = Core.TestContainer.Create();

        private sealed class Node : TreeItemViewModel
        {
            public Node(IUnityContainer container)
                : base(container)
            {
            }
        }

        private DynamicTreeViewManager CreateManager()
        {
            // An empty root list and an object provider that returns no objects.
            return new DynamicTreeViewManager(_container, new List<TreeItemViewModel>(), () => new object[0]);
        }

        [Fact]
        public void AnObjectProviderIsRequired()
        {
            Assert.Throws<ArgumentNullException>(() => new DynamicTreeViewManager(_container, new List<TreeItemViewModel>(), null));
        }

        [Fact]
        public void TheTreeIsNotWalkedOnTheDispatcherThread()
        {
            // The test thread's dispatcher is the one TestContainer registered, so traversing from
            // this thread throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => CreateManager().TraverseTree((s, e) => { }));
        }

        [Fact]
        public void ADisposedManagerCannotStart()
        {
            var manager = CreateManager();
            manager.Dispose();
            // A second Dispose does not throw, but Start after disposal throws
            // ObjectDisposedException.
            manager.Dispose();

            Assert.Throws<ObjectDisposedException>(() => manager.Start());
        }

        [Fact]
        public void ExpandersAreRegisteredOncePerType()
        {
            var manager = CreateManager();
            manager.AddExpander<Node>(n => new object[0], false);

            // A second expander for the same type throws ArgumentException whatever its flag.
            // After RemoveExpander, the type can be added again.
            Assert.Throws<ArgumentException>(() => manager.AddExpander<Node>(n => new object[0], true));
            manager.RemoveExpander(typeof(Node));
            manager.AddExpander<Node>(n => new object[0], true);
        }

        [Fact]
        public void ANodeAsksForItsChildrenWhenFirstOpened()
        {
            var node = new Node(_container);
            // A placeholder child, with its Parent set to the node, stands for children not loaded
            // yet.
            node.Children.Add(new ExpandingPlaceholder(_container) { Parent = node });
            int expanded = 0;
            node.Expanded += (s, e) => expanded++;

            node.IsExpanded = true;
            // Trace: the first true raises Expanded once, and setting true again raises nothing.
            // The placeholder stays, since nothing in this test replaces it.
            node.IsExpanded = true;

            Assert.True(node.HasPlaceholder);
            Assert.Equal(1, expanded);
        }
    }
}
