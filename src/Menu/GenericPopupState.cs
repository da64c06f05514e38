namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;
    using System;

    /// <summary>
    /// Class GenericPopupState.
    /// Implements the <see cref="LowPolyState{GenericPopupStateConnector}" />
    /// </summary>
    /// <seealso cref="LowPolyState{GenericPopupStateConnector}" />
    public class GenericPopupState : LowPolyState<GenericPopupStateConnector>
    {
        /// <summary>
        /// Starts the state.
        /// </summary>
        /// <param name="parameter"></param>
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            GenericPopupStart startSetup = parameter as GenericPopupStart;
            connector.Init(startSetup.mainString, startSetup.okString, startSetup.cancelString,
                startSetup.onOk, startSetup.onCancel, startSetup.shouldShowHeader, startSetup.headerString);
        }

        /// <summary>
        /// This class is used, when you need to show genericPopup
        /// </summary>
        public class GenericPopupStart : StartParameter
        {
            public string mainString;

            public string okString;

            public string cancelString;

            public Action onOk;

            public Action onCancel;

            public bool shouldShowHeader;

            public string headerString;

            public GenericPopupStart()
            {
                // Nothing to do here
            }

            public GenericPopupStart(string mainString, string okString, string cancelString, Action onOk, Action onCancel, bool shouldShowHeader, string headerString)
            {
                this.mainString = mainString;
                this.okString = okString;
                this.cancelString = cancelString;

                this.onOk = onOk;
                this.onCancel = onCancel;

                this.shouldShowHeader = shouldShowHeader;
                this.headerString = headerString;
            }

            /// <summary>
            /// Returns GenericPopupStart that should be shown when connection error occurs
            /// </summary>
            /// <param name="onRetry">Action executed when you press retry button</param>
            /// <returns>GenericPopupStart</returns>
            public static GenericPopupStart ConnectionException(Action onRetry)
            {
                return new GenericPopupStart(Manager.Get<TranslationsManager>().GetConnectionErrorText(),
                    Manager.Get<TranslationsManager>().GetText("error.retry", "Retry"),
                    string.Empty, onRetry, null,
                    true, Manager.Get<TranslationsManager>().GetText("error.connection.header", "CONNECTION ERROR"));
            }

            /// <summary>
            /// Returns GenericPopup with given info
            /// </summary>
            /// <param name="mainString">Main text</param>
            /// <param name="onOk">Action executed when you press OK button</param>
            /// <param name="onCancel">Action executed when you press Cancel button</param>
            /// <returns></returns>
            public static GenericPopupStart OnlyTextAndActions(string mainString, Action onOk, Action onCancel)
            {
                return new GenericPopupStart()
                {
                    mainString = mainString,
                    okString = Manager.Get<TranslationsManager>().GetText("generic.ok", "OK"),
                    cancelString = Manager.Get<TranslationsManager>().GetText("generic.cancel", "Cancel"),
                    onOk = onOk,
                    onCancel = onCancel,
                    shouldShowHeader = false,
                    headerString = string.Empty
                };
            }
        }
    }
}
