/*
 * Checks the AES helper's round trips and failures, LightmapMerger's copying onto renderers below
 * it, per-frame updates ending when a callback returns Unregister, and the order of
 * ExperimentManager calls. Small subclasses either stop updating after a fixed count or record
 * each call as text, so the assertions can compare exact counts and sequences. The update and
 * experiment tests run inside a Rig, whose constructor adds the managers and sends Start.
 * Disposing the Rig destroys those managers again before the next test.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DallaVo.Cryptography;
using DallaVo.Execution;
using DallaVo.Experiments;
using DallaVo.Utilities;
using UnityEngine;
using Xunit;

namespace DallaVo.Tests
{
	/// <summary>
	/// Counts updates and asks to be unregistered on the second one. Once registered, it runs for
	/// exactly two frames.
	/// </summary>
	class Ticker : UnityBehaviour
	{
		public int ticks;

		public override UpdateState OnUpdate()
		{
			return ++ticks == 2 ? UpdateState.Unregister : UpdateState.Continue;
		}
	}

	/// <summary>
	/// Same as Ticker but for a ScriptableObject, and it stops on the third update. This shows that
	/// assets outside any GameObject are updated too.
	/// </summary>
	class TickerAsset : UnityScriptableObject
	{
		public int ticks;

		public override UpdateState OnUpdate()
		{
			return ++ticks == 3 ? UpdateState.Unregister : UpdateState.Continue;
		}
	}

	class ThirdLightmap : LightmapMerger
	{
		// Set before OnEnable, as Unity sets serialised fields.
		public ThirdLightmap()
		{
			lightMapIndex = 3;
			lightmapScaleOffset = new Vector4(1, 2, 3, 4);
		}
	}

	/// <summary>
	/// Records the preparation step and each activated variant as text, in call order.
	/// </summary>
	class Experiments : ExperimentManager
	{
		public readonly List<string> calls = new List<string>();

		protected override void PrepareForActivate()
		{
			calls.Add("prepare");
		}

		protected override void ActivateExperimentVariant(string experiment, string variant)
		{
			calls.Add(experiment + "=" + variant);
		}
	}

	public class CoreTests
	{
		/// <summary>
		/// The key and the initialisation vector are 16 ASCII bytes each, which gives a 128-bit AES
		/// key and one 16-byte block.
		/// </summary>
		static readonly byte[] key = Encoding.ASCII.GetBytes("0123456789abcdef");
		static readonly byte[] initialisationVector = Encoding.ASCII.GetBytes("fedcba9876543210");

		[Fact]
		public void AesRoundTripsTextInBytesAndBase64()
		{
			// The non-ASCII text checks that the string encoding survives the round trip, not only
			// the cipher.
			var bytes = AesHelper.EncryptStringToBytes("grüße", key, initialisationVector);
			Assert.Equal("grüße", AesHelper.DecryptStringFromBytes(bytes, key, initialisationVector));
			var text = AesHelper.EncryptStringToBase64("grüße", key, initialisationVector).ToString();
			// The Base64 form must match the byte form. With the same key and vector, encryption
			// gives the same bytes each time.
			Assert.Equal(Convert.ToBase64String(bytes), text);
			Assert.Equal("grüße", AesHelper.DecryptStringFromBase64(new Base64String(text), key, initialisationVector));
		}

		[Fact]
		public void AesRejectsEmptyTextAndAWrongKey()
		{
			// An empty string is rejected with ArgumentNullException, just like a null one.
			Assert.Throws<ArgumentNullException>(() => AesHelper.EncryptStringToBytes("", key, initialisationVector));
			var bytes = AesHelper.EncryptStringToBytes("secret", key, initialisationVector);
			// Using the vector as the key decrypts with the wrong key. ThrowsAny also accepts
			// subclasses of CryptographicException, such as a padding failure.
			Assert.ThrowsAny<CryptographicException>(() => AesHelper.DecryptStringFromBytes(bytes, initialisationVector, initialisationVector));
		}

		[Fact]
		public void LightmapMergerCopiesItsSettingsBelowAndRemovesItself()
		{
			var renderer = RendererUnder<ThirdLightmap>();
			Assert.Equal(3, renderer.lightmapIndex);
			Assert.Equal(4, renderer.lightmapScaleOffset.w);
			// Start is sent to the root, where the merger sits. After Start the merger is gone
			// from the root's components.
			renderer.transform.parent.gameObject.SendMessage("Start");
			Assert.Empty(renderer.transform.parent.gameObject.GetComponents<LightmapMerger>());
		}

		[Fact]
		public void LightmapMergerWithIndexMinusOneLeavesRenderersAlone()
		{
			// A plain merger keeps its default settings, and the renderer still has the 7 set by
			// RendererUnder, so those defaults change nothing.
			Assert.Equal(7, RendererUnder<LightmapMerger>().lightmapIndex);
		}

		/// <summary>
		/// The child and its renderer exist before T is added to the root. In the stub,
		/// AddComponent sends Awake and OnEnable at once, so a merger that acts then already sees
		/// the renderer.
		/// </summary>
		static MeshRenderer RendererUnder<T>() where T : LightmapMerger
		{
			var root = new GameObject("Root");
			var child = new GameObject("Child");
			child.transform.parent = root.transform;
			var renderer = child.AddComponent<MeshRenderer>();
			renderer.lightmapIndex = 7;
			root.AddComponent<T>();
			return renderer;
		}

		[Fact]
		public void RegisteredObjectsAreUpdatedEachFrameUntilTheyLeave()
		{
			using (var rig = new Rig())
			{
				var ticker = rig.Add("Ticker").AddComponent<Ticker>();
				var asset = ScriptableObject.CreateInstance<TickerAsset>();
				ticker.RegisterForUpdate(UpdateType.Update);
				asset.RegisterForUpdate(UpdateType.Update);
				// Four frames: the Ticker counts 1 and 2, then leaves, and the asset counts 1, 2
				// and 3. The extra frames show that unregistered objects are no longer called.
				for (var frame = 0; frame < 4; frame++)
				{
					rig.Frame();
				}

				Assert.Equal(2, ticker.ticks);
				Assert.Equal(3, asset.ticks);
				Assert.False(ticker.IsRegisteredForUpdate(UpdateType.Update));
				Assert.False(asset.IsRegisteredForUpdate(UpdateType.Update));
			}
		}

		[Fact]
		public void UnregisterForUpdateAfterQuitDoesNothing()
		{
			using (var rig = new Rig())
			{
				var ticker = rig.Add("Ticker").AddComponent<Ticker>();
				ticker.RegisterForUpdate(UpdateType.LateUpdate);
				// After OnApplicationQuit, the next UnregisterForUpdate is ignored, so the
				// registration from before the quit remains.
				ticker.OnApplicationQuit();
				ticker.UnregisterForUpdate(UpdateType.LateUpdate);
				Assert.True(ticker.IsRegisteredForUpdate(UpdateType.LateUpdate));
			}
		}

		[Fact]
		public void ExperimentManagerPreparesOnceThenActivatesEachVariant()
		{
			Experiments experiments = null;
			// The callback runs while Rig builds Boot, before Initialiser is added and Start is
			// sent, so experiments is set by the time the using body runs.
			using (new Rig(boot => experiments = boot.AddComponent<Experiments>()))
			{
				experiments.ActivateExperimentVariants(new Dictionary<string, string> { { "colour", "red" }, { "size", "big" } });
				// Prepare is called once before any variant. Then each pair is activated in the
				// order of the dictionary.
				Assert.Equal(new[] { "prepare", "colour=red", "size=big" }, experiments.calls);
			}
		}
	}
}
