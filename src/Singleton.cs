using UnityEngine;

/// <summary>
/// One object of T: Instance finds it in the scene or creates it; a later copy destroys itself.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			if (_instance == null)
			{
				new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	public virtual void Awake()
	{
		if (_instance == null)
		{
			_instance = (T)this;
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	public virtual void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
