/*
 * Puts this renderer's material into the configured render queue once, on Awake.
 */
using UnityEngine;

public class SetRenderOrder : MonoBehaviour
{
     [SerializeField]
     private int renderOrder = 10000;

     private void Awake()
     {
          GetComponent<Renderer>().material.renderQueue = renderOrder;
     }
}
