// Stand-in for Unity UI (uGUI) components: they hold colour, text, fill and click state; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1;
        /// <summary>
        /// Stores any value as given, unlike Unity's Image, which clamps fillAmount to the range 0
        /// to 1.
        /// </summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text;
        public string text { get => m_Text; set => m_Text = value; }
    }

    public class Button : MonoBehaviour
    {
        [SerializeField] UnityEvent m_OnClick;
        public UnityEvent onClick => m_OnClick;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}
