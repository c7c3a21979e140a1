/*
 * Shows a Message in a window instantiated from the "ModalWindow" prefab in a Resources folder,
 * and runs the message's callback when a button is clicked. Show copies the title and text into
 * bindable properties, labels or hides buttons by dialog type, and moves the window last among its
 * siblings so it draws on top. Either click destroys the window, so each Show produces a fresh
 * one-use instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Modal;
using Foundation.Databinding;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Modal
{
    public class ModalWindow : ObservableBehaviour
    {
        [SerializeField]
        private Button m_ButtonOk;
        [SerializeField]
        private Button m_ButtonCancel;

        private string m_title;
        /// <summary>
        /// Assigning an equal string skips NotifyProperty, so bound views update only on a real
        /// change.
        /// </summary>
        public string title
        {
            get { return m_title; }
            set
            {
                if (m_title == value)
                {
                    return;
                }

                m_title = value;
                NotifyProperty("title", value);
            }
        }

        private string m_message;
        public string message
        {
            get { return m_message; }
            set
            {
                if (m_message == value)
                {
                    return;
                }

                m_message = value;
                NotifyProperty("message", value);
            }
        }

        private Message currentMessage;

        void Start()
        {
            m_ButtonOk.onClick.AddListener(OnOk);
            m_ButtonCancel.onClick.AddListener(OnCancel);
        }

        /// <summary>
        /// Destroy is delayed until after the current update loop, so the callback below still runs
        /// on a live object. The same holds in OnCancel.
        /// </summary>
        void OnOk()
        {
            Destroy(gameObject);

            if (currentMessage != null && currentMessage.onOk != null)
            {
                currentMessage.onOk.Invoke();
            }
        }

        void OnCancel()
        {
            Destroy(gameObject);

            if (currentMessage != null && currentMessage.onCancel != null)
            {
                currentMessage.onCancel.Invoke();
            }
        }

        void PrepareButtons()
        {
            // Cancel is hidden only for MessageType.Ok, and in that case its label is left as it
            // was.
            m_ButtonCancel.gameObject.SetActive(!(this.currentMessage.dialogType == MessageType.Ok));

            switch (this.currentMessage.dialogType)
            {
                case MessageType.YesNo:
                    m_ButtonOk.GetComponentInChildren<Text>().text = "Yes";
                    m_ButtonCancel.GetComponentInChildren<Text>().text = "No";
                    break;
                case MessageType.Ok:
                    m_ButtonOk.GetComponentInChildren<Text>().text = "Ok";
                    break;
                case MessageType.OkCancel:
                    m_ButtonOk.GetComponentInChildren<Text>().text = "Ok";
                    m_ButtonCancel.GetComponentInChildren<Text>().text = "Cancel";
                    break;
            }
        }

        void OnEnable()
        {
            // Buttons only receive clicks when an EventSystem exists, so one with a
            // StandaloneInputModule is created if the scene has none.
            if (!FindObjectOfType<EventSystem>())
            {
                new GameObject("EventSystem", new System.Type[] {typeof(EventSystem), typeof(StandaloneInputModule)});
            }
        }

        static ModalWindow Open()
        {
            var prefab = Resources.Load<ModalWindow>("ModalWindow");
            return Object.Instantiate(prefab);
        }

        public static void Show(Message myMessage)
        {
            var modalWindow = Open();
            // Must be set before PrepareButtons, which reads its dialogType. The button listeners
            // are added later, in Start.
            modalWindow.currentMessage = myMessage;

            modalWindow.title = myMessage.title;
            modalWindow.message = myMessage.message;
            modalWindow.PrepareButtons();
            modalWindow.transform.SetAsLastSibling();
        }
    }
}
