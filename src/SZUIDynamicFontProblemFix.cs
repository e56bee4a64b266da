/*
 * Forces the characters of a text asset into a dynamic font's texture once per run. Awake keeps
 * the first instance as the singleton and destroys later ones, and the static isFixed flag blocks
 * repeat requests.
 */
using UnityEngine;

public class SZUIDynamicFontProblemFix : MonoBehaviour {
    private static bool isFixed = false;

    public Font font;
    public TextAsset text;

    static private SZUIDynamicFontProblemFix Inst
    {
        get
        {
            if (inst == null)
            {
                GameObject obj = new GameObject(typeof(SZUIDynamicFontProblemFix).Name);
                inst = obj.AddComponent<SZUIDynamicFontProblemFix>();
            }
            return inst;
        }
    }

    private void Awake()
    {
        if (inst == null)
        {
            inst = this; 
        }

        if (inst != null && (inst != this))
        {
            Destroy(gameObject);
            return;
        }

        DynamicFontProblemFix();
    }
    static private SZUIDynamicFontProblemFix inst;

    public void DynamicFontProblemFix()
    {
        if (!isFixed)
        {
            isFixed = true;
            // Both font and text must be assigned, or this throws.
            font.RequestCharactersInTexture(text.text);

            Texture texture = font.material.mainTexture;
            Debug.Log(string.Format("texture:{0}   {1}", texture.width, texture.height));
        }
    }
	
}
