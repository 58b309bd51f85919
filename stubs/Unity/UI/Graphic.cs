// Stand-in for the Unity engine: not the engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of drawn UI elements: keeps colour and material, draws nothing.</summary>
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public virtual Material defaultMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                return s_DefaultUI;
            }
        }

        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }

        /// <summary>
        /// Gives the material unchanged here, unlike Unity, which first passes it through the
        /// object's IMaterialModifier components, such as masks.
        /// </summary>
        public virtual Material materialForRendering => material;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// Empty here; Unity marks the layout for rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value; }
    }
}
