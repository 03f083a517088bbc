/*
 * Generic base for scene singletons. The first instance's Awake marks the type as created, later
 * ones destroy their objects, and every instance registers with the splash screen. Instance finds
 * the scene object on first use, or builds a persistent one if none exists.
 */
using System;
using UnityEngine;

public class VELTEREL_DR_Singleton<T> : MonoBehaviour where T  : MonoBehaviour
{

	private static T _instance;
	private T[] objs;

	/// <summary>
	/// Static in a generic class, so each T keeps its own flag.
	/// </summary>
	private static bool isCreated = false;

	private static System.Object _lock = new System.Object();

	void Awake()
	{
		if (!isCreated)
		{
			isCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}

		UISplashScreen.RegisterSingleton(gameObject);
	}


	public static T Instance
	{
		get
		{
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));

					// If more than one is found, it logs an error and returns the object already
					// picked.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
								" Reopenning the scene might fix it.");
						return _instance;
					}

					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T).ToString();

						DontDestroyOnLoad(singleton);

						Debug.Log("[Singleton] An instance of " + typeof(T) + 
					        	" is needed in the scene, so '" + singleton +
					        		"' was created with DontDestroyOnLoad.");
					}
				}
				
				return _instance;
			}
		}
	}

}
