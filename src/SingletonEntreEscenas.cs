using UnityEngine;

/// <summary>
/// Keeps the first of these objects across scenes; a later copy destroys itself.
/// </summary>
public class SingletonEntreEscenas : MonoBehaviour {
	public static SingletonEntreEscenas Instance;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
