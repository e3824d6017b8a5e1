using UnityEngine;
using System.Collections;

/// <summary>
/// Ties an instance to its pool. Unfree must be called when the instance is handed out, or Free
/// destroys it instead of returning it.
/// </summary>
public class PoolObject : MonoBehaviour {	
	public ObjectPool origin;
	
	public PoolManager.PooledObject poolID = PoolManager.PooledObject.None;

	private bool isFree = true;

	public virtual void Free() {
		// Returns to the pool only when handed out and the origin is known. A second Free on the
		// same instance destroys it.
		if ( !isFree && origin != null) {
			isFree = true;
			origin.Free( gameObject );
		} else {
			Debug.LogWarning( "PoolObject origin is null. Can't free. Will destroy.");
			Destroy( gameObject );
		}
	}
	
	public void Free( float delay ) {
		StartCoroutine(FreeDelayed(delay));
	}
	
	/// <summary>
	/// Runs as a coroutine, so the free never happens if this object is disabled or destroyed
	/// first.
	/// </summary>
	private IEnumerator FreeDelayed( float delay ) {
		yield return new WaitForSeconds(delay);
		Free();
	}
	
	public void Unfree() {
		isFree = false;
	}

	//Home-baked "extension methods did'nt work on GameObjectsm, so here's a 'static version"
	public static void Free( GameObject obj ) {
		PoolObject poolObject = obj.GetComponent<PoolObject>();
		if( poolObject )
		{
			poolObject.Free();	
		}
		else { //not from a pool;
			Destroy(obj);
		}
	}
	
	//this is a bit more complicated: when despawning an object whose OwnerZone has just been destroyed
	//oz.Free() doen't handle this well. We need to check the state of the poolObject. Null is valid.
	public static void FreeOrDestroy( PoolObject poolObject, GameObject gameObject ) {
		if( null != poolObject ) 
		{
			poolObject.Free (); 
		}
		else
		{
			Destroy(gameObject);	
		}
	}
}
