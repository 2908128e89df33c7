/*
 * View model for a message dialog: caption and text properties, four button flags and four
 * commands that each set Result and close the Message view. Show builds a fresh instance, fills it
 * from a text split at the first "<br>", registers and shows the view, then returns whatever
 * Result holds afterwards.
 */
namespace Midafen.Framework.ViewModels
{
    #region USING

    using Midafen.Framework.Enums;
    using Midafen.Framework.Models;
    using Midafen.MVVM;
    using Midafen.MVVM.Enums;

    #endregion USING

    public class VMMessage : ViewModelBase
    {
        #region Properties

        public MVVMProp<string> Caption { get; set; }

        public MVVMProp<string> Message { get; set; }

        public MVVMProp<string> DetailMessage { get; set; }

        public MVVMProp<bool> OkButton { get; set; }

        public MVVMProp<bool> CancelButton { get; set; }

        public MVVMProp<bool> YesButton { get; set; }

        public MVVMProp<bool> NoButton { get; set; }

        public MessageResult Result { get; set; }

        #endregion Properties

        #region Commands

        public ViewModelCommand Yes { get; set; }

        public ViewModelCommand No { get; set; }

        public ViewModelCommand Ok { get; set; }

        public ViewModelCommand Cancel { get; set; }

        #endregion Commands

        public VMMessage()
        {
            // Defaults: caption "MessageBox", empty texts, only OkButton true and Result Ok; Reset
            // restores the same values for a reused instance.
            this.Caption = new MVVMProp<string>("MessageBox");
            this.Message = new MVVMProp<string>(string.Empty);
            this.DetailMessage = new MVVMProp<string>(string.Empty);
            this.YesButton = new MVVMProp<bool>(false);
            this.NoButton = new MVVMProp<bool>(false);
            this.OkButton = new MVVMProp<bool>(true);
            this.CancelButton = new MVVMProp<bool>(false);
            this.Result = MessageResult.Ok;

            this.Yes = new ViewModelCommand(this.DoYes);
            this.No = new ViewModelCommand(this.DoNo);
            this.Ok = new ViewModelCommand(this.DoOk);
            this.Cancel = new ViewModelCommand(this.DoCancel);
        }

        public void Reset()
        {
            this.Caption.Value = "MessageBox";
            this.Message.Value = string.Empty;
            this.DetailMessage.Value = string.Empty;
            this.YesButton.Value = false;
            this.NoButton.Value = false;
            this.OkButton.Value = true;
            this.CancelButton.Value = false;
            this.Result = MessageResult.Ok;
        }

        /// <summary>
        /// Shows a text in the Message view and returns the answer: the part before a "&lt;br&gt;"
        /// is the message, the rest the detail.
        /// </summary>
        internal static MessageResult Show(string text, string caption)
        {
            // At most two parts, split case-sensitively: "Saved<br>3 rows<br>ok" gives message
            // "Saved" and detail "3 rows<br>ok"; text without "<br>" gives an empty detail. A null
            // text throws here.
            var parts = text.Split(new[] { "<br>" }, 2, System.StringSplitOptions.None);
            var vmMessage = new VMMessage();
            vmMessage.Caption.Value = caption;
            vmMessage.Message.Value = parts[0];
            vmMessage.DetailMessage.Value = parts.Length > 1 ? parts[1] : string.Empty;

            // Button flags keep their defaults, so Show leaves only OkButton true.
            ViewService.Instance.AddView(EEntityViews.Message, typeof(Views.VMessage));
            ViewService.Instance.ShowView(EEntityViews.Message, vmMessage, true, null);
            // If no command ran before ShowView returned, this is still the default Ok.
            return vmMessage.Result;
        }

        #region Commands-Execute

        /// <summary>
        /// Each command ignores its parameter and sets Result before closing, so Result is final
        /// once the view closes.
        /// </summary>
        private void DoYes(object notUsed)
        {
            this.Result = MessageResult.Yes;
            ViewService.Instance.Close(EEntityViews.Message, ViewResult.Yes);
        }

        private void DoNo(object notUsed)
        {
            // No closes with ViewResult.Cancel, so only Result tells No apart from Cancel.
            this.Result = MessageResult.No;
            ViewService.Instance.Close(EEntityViews.Message, ViewResult.Cancel);
        }

        private void DoOk(object notUsed)
        {
            this.Result = MessageResult.Ok;
            ViewService.Instance.Close(EEntityViews.Message, ViewResult.Ok);
        }

        private void DoCancel(object notUsed)
        {
            this.Result = MessageResult.Cancel;
            ViewService.Instance.Close(EEntityViews.Message, ViewResult.Cancel);
        }

        #endregion Commands-Execute
    }
}
