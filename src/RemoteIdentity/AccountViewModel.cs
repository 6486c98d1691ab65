/*
 * Represents one picker entry: either typed text waiting to be resolved, or a directory account
 * with its model. Setting Model raises change notifications for the values derived from it, and
 * editing AccountName clears Model, so a changed entry falls back to unresolved text. Equality
 * follows the same split, which the picker relies on to avoid duplicate entries.
 */
using System;
using System.Runtime.CompilerServices;
using Obrotro.Console.Common;
using Obrotro.Console.Common.Services;
using Unity;

namespace Obrotro.Console.CommonControls.RemoteIdentity
{
    public class AccountViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the resolved constructor; text entries keep the enum's default value.
        /// </summary>
        private readonly AccountType _accountType;

        public AccountViewModel(IUnityContainer container, string accountName)
            :
            this(container)
        {
            AccountName = accountName;
        }

        public AccountViewModel(IUnityContainer container, ADAccountModel model, AccountType accountType)
            :
            this(container, GetDisplayName(model, accountType))
        {
            _accountType = accountType;
            // Assigned after the chained constructor has set AccountName; in the reverse order,
            // the AccountName handler would clear the model again.
            Model = model;
        }

        private AccountViewModel(IUnityContainer container)
            :
            base(container, true)
        {
            // Resolved, Icon, DisplayName, ADContainer and PrincipalName are computed from Model
            // with no stored value, so these links make them notify whenever Model changes.
            LinkDependentProperty(() => Model, () => Resolved);
            LinkDependentProperty(() => Model, () => Icon);
            LinkDependentProperty(() => Model, () => DisplayName, () => ADContainer, () => PrincipalName);

            // Any edit to the text drops the model, so a renamed entry is searched again by the
            // picker's Check Names.
            RegisterOnPropertyChangedHandler(() => AccountName, () =>
            {
                Model = null;
            });
        }

        public string AccountName
        {
            get { return PropertyBag.GetAuto<string>();}
            set { PropertyBag.SetAuto(value); }
        }

        public ADAccountModel Model
        {
            get { return PropertyBag.GetAuto<ADAccountModel>();}
            set { PropertyBag.SetAuto(value);}
        }

        public bool Resolved
        {
            get { return Model != null; }
        }

        public string DisplayName
        {
            get { return Resolved ? Model.DisplayName : AccountName; }
        }

        public string ADContainer
        {
            get { return Resolved ? Model.Container : String.Empty; }
        }

        public string PrincipalName
        {
            get { return Resolved ? Model.PrincipalName : String.Empty; }
        }

        public IconImageId Icon
        {
            get
            {
                switch (_accountType)
                {
                    case AccountType.Computer:
                        return IconImageId.Computer;

                    case AccountType.User:
                        return IconImageId.User;

                    case AccountType.Group:
                        return IconImageId.Group;

                    case AccountType.UserOrGroup:
                        // For mixed searches the model's IsGroup decides; an unknown value, or an
                        // entry no longer resolved, shows as a user.
                        return Resolved && Model.IsGroup.HasValue && Model.IsGroup.Value ? IconImageId.Group : IconImageId.User;
                }
                return IconImageId.User;
            }
        }

        public override bool Equals(object obj)
        {
            var viewModel = obj as AccountViewModel;
            if (viewModel == null)
            {
                return false;
            }

            // Resolved entries match on Sid alone and unresolved ones on exact text; a resolved
            // entry never equals an unresolved one with the same name.
            return Resolved ? (viewModel.Resolved && Model.Sid == viewModel.Model.Sid) : (!viewModel.Resolved && Equals(AccountName, viewModel.AccountName));
        }

        public override int GetHashCode()
        {
            // Hashes the same value that Equals compares, so set-based LINQ such as Except groups
            // entries correctly.
            return Resolved ? Model.Sid.GetHashCode() : AccountName.GetHashCode();
        }

        /// <summary>
        /// Computers show DnsName, falling back to SamName and then Sid when those are null or
        /// empty; other types use the model's GetUserDisplayName.
        /// </summary>
        private static string GetDisplayName(ADAccountModel model, AccountType accountType)
        {
            if (accountType == AccountType.Computer)
            {
                return string.IsNullOrEmpty(model.DnsName) ? (string.IsNullOrEmpty(model.SamName) ? model.Sid : model.SamName) : model.DnsName;
            }
            return model.GetUserDisplayName();
        }
    }
}
