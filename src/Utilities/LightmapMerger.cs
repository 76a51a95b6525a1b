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
				var m_Renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
				for (int i = 0; i < m_Renderers.Length; i++)
				{
					m_Renderers[i].lightmapIndex = lightMapIndex;
					m_Renderers[i].lightmapScaleOffset = lightmapScaleOffset;
					m_Renderers[i].UpdateGIMaterials();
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
