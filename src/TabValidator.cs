/*
 * Wraps an event handler as an ITabValidator: the handler writes its verdict into the args'
 * Success, which ValidateTab then returns.
 */
using System;

namespace Obrotro.Console.CommonControls
{
    public class TabValidator : ITabValidator
    {
        private readonly EventHandler<TabValidationEventArgs> _validationHandler;

        public TabValidator(EventHandler<TabValidationEventArgs> validationHandler)
        {
            _validationHandler = validationHandler;
        }

        public bool ValidateTab(ObrotroTabControl self, TabValidationEventArgs eventArgs)
        {
            _validationHandler(self, eventArgs);
            return eventArgs.Success;
        }
    }
}
