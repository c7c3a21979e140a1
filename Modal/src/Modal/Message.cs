/*
 * Holds the contents of one modal dialog (title, text, button layout and callbacks) and hands
 * itself to ModalWindow.Show for display. The setters return the same instance, so a dialog can be
 * built and shown in one chain, e.g. new Message("T", "M", MessageType.YesNo).SetOnOk(a).Show().
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Foundation.Databinding;

namespace Modal
{
    [System.Serializable]
    public class Message
    {
        public string title;
        public string message;
        public MessageType dialogType;
        public UnityAction onOk;
        public UnityAction onCancel;
        public bool resolved = false;

        public Message(string title, string message, MessageType dialogType = MessageType.Ok)
        {
            this.title = title;
            this.message = message;
            this.dialogType = dialogType;
        }

        public Message SetOnOk(UnityAction callback)
        {
            this.onOk = callback;
            return this;
        }

        public Message SetOnCancel(UnityAction callback)
        {
            this.onCancel = callback;
            return this;
        }

        /// <summary>
        /// Each call opens a new window.
        /// </summary>
        public Message Show()
        {
            ModalWindow.Show(this);
            return this;
        }
    }
}
