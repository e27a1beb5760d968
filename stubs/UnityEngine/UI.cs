// Part of the stand-in for the Unity engine: UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events, Canvas (values, events; no drawing).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {

    public sealed class Canvas : Behaviour {
    }

    public sealed class CanvasGroup : Behaviour {
        public bool interactable = true, ignoreParentGroups;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase {
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        List<UnityAction> calls = new List<UnityAction>();
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase {
        List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public override void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in calls.ToArray()) c(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems {
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    /// <summary>The UI base: Unity's protected virtual messages, so subclasses may override them.</summary>
    public abstract class UIBehaviour : MonoBehaviour {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData {
    }

    public class PointerEventData : BaseEventData {
    }

    public class EventSystem : UIBehaviour {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        protected override void OnEnable() { current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}

namespace UnityEngine.UI {
    public class VertexHelper : IDisposable {
        int verts;
        public int currentIndexCount { get; private set; }
        public void Clear() { verts = 0; currentIndexCount = 0; }
        public void Dispose() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic {
    }


    public class Text : MaskableGraphic {
        [SerializeField] protected string m_Text = "";
        public Font font;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetVerticesDirty(); } }
        public override Texture mainTexture { get { return font != null && font.material != null ? font.material.mainTexture : null; } }
    }

    public class Image : MaskableGraphic {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite overrideSprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public override Texture mainTexture { get { var s = overrideSprite ?? m_Sprite; return s != null ? s.texture : null; } }
        public override void SetNativeSize() {
            var s = overrideSprite ?? m_Sprite;
            if (s != null && rectTransform != null) rectTransform.sizeDelta = s.rect.size;
        }
    }

    public class RawImage : MaskableGraphic {
        public Texture texture;
        public override Texture mainTexture { get { return texture; } }
    }

    public class Mask : UIBehaviour {
    }

    public class Selectable : UIBehaviour {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public virtual bool IsInteractable() {
            if (!m_Interactable) return false;
            foreach (var g in GetComponentsInParent<CanvasGroup>()) {
                if (!g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
        public virtual void Select() {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        /// <summary>A click: onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
    }



    public class InputField : Selectable, ISubmitHandler {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] protected string m_Text = "";
        public Text textComponent;
        public int characterLimit;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public bool isFocused { get; private set; }
        public string text {
            get { return m_Text; }
            set {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() { isFocused = true; }
        /// <summary>Ends editing: onEndEdit with the text.</summary>
        public void DeactivateInputField() {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }
        public virtual void OnSubmit(BaseEventData eventData) { DeactivateInputField(); }
    }
}

