/*
 * Gives scene code a persistent access point to an ObjectPool. It creates the pool lazily from the
 * ObjectPoolMain prefab and routes the Instantiate and Destroy calls to spawn and recycle on it.
 */
using UnityEngine;

public class SpawnerManager : MonoBehaviour 
{
	private static SpawnerManager instance;
	public static SpawnerManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SpawnerManager>();
            }
            return instance;
        }
    }
	public GameObject ObjectPoolMain;
	private ObjectPool pooler;

	public ObjectPool Pooler 
	{
		get 
        {
            if (pooler == null)
            {
                CreatePool();
            }

			return pooler;
		}
		set 
		{
			pooler = value;
		}
	}

	void Awake() 
	{
		InitSingleTon();
	}

    void InitSingleTon()
    {
		// A second copy destroys itself at once, so the first instance and its pool survive scene
		// changes.
		if (instance != null && instance.GetInstanceID() != GetInstanceID()) 
		{
			DestroyImmediate(gameObject);
		} 
        else 
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
    }

	void OnLevelWasLoaded(int level)
    {
        // CreatePool returns early while the pool still exists. A new pool is made only after the
        // old pool object was destroyed, which Unity reports as null.
        CreatePool();
	}

	private void CreatePool()
    {
        if (pooler != null) return;

		GameObject poolObject = Object.Instantiate<GameObject>(ObjectPoolMain);
		pooler = poolObject.GetComponent<ObjectPool>();
	}
		
	public GameObject Instantiate(GameObject prefab)
	{
		return Pooler.Spawn(prefab);
	}

	public GameObject Instantiate(GameObject prefab, Transform parent, Vector3 position)
	{
		return Pooler.Spawn(prefab, parent, position);
	}

	public GameObject Instantiate(GameObject prefab,  Vector3 position, Quaternion rotation)
	{
		return Pooler.Spawn(prefab, position, rotation);
	}
	
	public void Destroy(GameObject gameObj)
	{
        if (gameObj == null) return;
		Pooler.Recycle(gameObj);
	}
	
	public void RecycleAll()
	{
		Pooler.RecycleAll();
	}
}
