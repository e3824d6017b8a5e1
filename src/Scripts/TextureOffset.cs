/*
 * Scrolls this renderer's main texture on both axes, deriving the offset each frame from total
 * elapsed time times scrollSpeed.
 */
using UnityEngine;

public class TextureOffset : MonoBehaviour {

        Material material;
        [SerializeField]
        Vector2 scrollSpeed = new Vector2( 0.7f, 0.7f );
        void Awake()
        {
            material = GetComponent<Renderer>().material;
        }

        void Update()
        {
            Vector2 offset = Time.time * scrollSpeed;
            material.SetTextureOffset("_MainTex", offset);
        }

}
