using UnityEngine;

public class SetRenderOrder : MonoBehaviour
{
     [SerializeField]
     private int renderOrder = 10000;

     private void Awake()
     {
          int prev = GetComponent<Renderer>().material.renderQueue;
          GetComponent<Renderer>().material.renderQueue = renderOrder;
          int now = GetComponent<Renderer>().material.renderQueue;
     }
}
