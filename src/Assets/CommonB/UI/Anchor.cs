// Keeps a UI object at its indent (x, y of its local position, z kept); SetPosition moves it there.
using UnityEngine;

namespace Assets.CommonB.UI {

    public class Anchor : MonoBehaviour {

        public Vector2 indent;

        void OnEnable() {
            Apply();
        }

        void LateUpdate() {
            Apply();
        }

        public void SetPosition(Vector2 position) {
            indent = position;
            Apply();
        }

        void Apply() {
            transform.localPosition = new Vector3(indent.x, indent.y, transform.localPosition.z);
        }
    }
}
