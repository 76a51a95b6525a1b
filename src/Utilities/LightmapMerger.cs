using UnityEngine;

namespace DallaVo.Utilities
{
	/// <summary>
	/// Also runs in the editor, so renderers show the copied lightmap there too. An index of -1
	/// leaves every renderer untouched.
	/// </summary>
	[ExecuteInEditMode]
	public class LightmapMerger : MonoBehaviour
	{
		public Vector4 lightmapScaleOffset;
		public float scaleInLightmap = 1.0f;
		public int lightMapIndex = -1;

		void OnEnable()
		{
			// assign new lightmap settings from this prototype lightmap merger
			if (lightMapIndex != -1)
			{
				var renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
				for (int i = 0; i < renderers.Length; i++)
				{
					renderers[i].lightmapIndex = lightMapIndex;
					renderers[i].lightmapScaleOffset = lightmapScaleOffset;
					renderers[i].UpdateGIMaterials();
				}
			}
		}

		/// <summary>
		/// In play mode, removes the component after setup, while the settings applied in OnEnable
		/// stay on the renderers. In the editor it stays, as Destroy is refused there.
		/// </summary>
		void Start()
		{
			if (Application.isPlaying)
			{
				Destroy(this);
			}
		}
	}
}
