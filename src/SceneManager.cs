using System.Collections.Generic;
using DallaVo.NotificationManagement;
using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// Scenes as the engine's asset loading hands them on.
	/// </summary>
	public static class SceneManager
	{
		public interface IScene
		{
			List<GameObject> RootGameObjectList { get; }
		}
	}

	/// <summary>
	/// Triggered by whatever loads a scene.
	/// </summary>
	public class NotificationAssetSceneLoaded : INotification
	{
		public readonly SceneManager.IScene loadedScene;

		public NotificationAssetSceneLoaded(SceneManager.IScene loadedScene)
		{
			this.loadedScene = loadedScene;
		}
	}

	/// <summary>
	/// Triggered by whatever unloads a scene.
	/// </summary>
	public class NotificationAssetSceneUnloaded : INotification
	{
		public SceneManager.IScene UnloadedScene { get; private set; }

		public NotificationAssetSceneUnloaded(SceneManager.IScene unloadedScene)
		{
			UnloadedScene = unloadedScene;
		}
	}
}
