using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the game does: a new world, then the splash scene run until MainMenu loads.
/// </summary>
public abstract class GameTest
{
	protected string loadedScene;

	protected GameTest()
	{
		Engine.Reset();
		foreach (Type t in typeof(GameManager).Assembly.GetTypes())
		{
			if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(VELTEREL_DR_Singleton<>))
			{
				t.BaseType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				t.BaseType.GetField("isCreated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			}
		}
		((List<GameObject>)typeof(UISplashScreen).GetField("singletonList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		SceneManager.sceneLoaded += OnSceneLoaded;
		Boot();
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	protected virtual void Boot()
	{
		SplashScene.Build();
		Assert.True(Engine.RunUntil(() => loadedScene != null, 5f));
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		loadedScene = scene.name;
	}

	/// <summary>
	/// A pooled object as the editor holds it: an inactive child of the pool, found by tag and name.
	/// </summary>
	protected static T AddToPool<T>(string name, Tags.GameTags tag = Tags.GameTags.UI) where T : Component
	{
		GameObject go = new GameObject(name);
		go.tag = tag.ToString();
		go.SetActive(false);
		go.transform.SetParent(ObjectPool.Instance.transform);
		return go.AddComponent<T>();
	}

	protected static Text NewText()
	{
		return new GameObject("Text").AddComponent<Text>();
	}
}
