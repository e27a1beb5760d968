// Part of the stand-in for the Unity engine: UnityEngine.UI, UnityEngine.EventSystems (values; no drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// Holds UI values only: nothing is drawn, the dirty marks are empty, and Button has no click
    /// event, unlike Unity's UI.
    /// </summary>
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour {
    }

    public class PointerEventData {
    }
}

namespace UnityEngine.UI {
    public class VertexHelper {
        public void Clear() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public abstract class MaskableGraphic : Graphic {
    }

    public class Text : MaskableGraphic {
        [SerializeField] protected string m_Text = "";
        public Font font;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetVerticesDirty(); } }
    }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic {
        public Texture texture;
    }

    public class Mask : UIBehaviour {
    }

    public class Selectable : UIBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
    }

    public class InputField : Selectable {
        [SerializeField] protected string m_Text = "";
        public Text textComponent;
        public string text {
            get { return m_Text; }
            set {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
            }
        }
        /// <summary>
        /// Empty here, unlike Unity, which focuses the field for typing.
        /// </summary>
        public void ActivateInputField() { }
    }
}

