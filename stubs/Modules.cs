// Stand-in for the Unity engine's physics, audio, UI and scene modules (not rebuilt here).
using System;
using System.Linq;

namespace UnityEngine {
	public class Sprite : Object { }

	// There is no sound device here: the source keeps its state only.
	public class AudioSource : Component {
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public float distance;
		public Collider collider;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int (LayerMask mask) => mask.value;
		public static implicit operator LayerMask (int value) => new LayerMask { value = value };
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public static class Physics {
		// Sweeps a sphere along the direction against the sphere colliders on the mask's layers; one the sphere
		// already overlaps at the start is not hit.
		public static bool SphereCast (Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) {
			hitInfo = default;
			Vector3 d = direction.normalized;
			foreach (SphereCollider c in GameObject.all.Where (g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).SelectMany (g => g.components).OfType<SphereCollider> ()) {
				if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				Vector3 o = origin - c.transform.position;
				float r = radius + c.radius, b = Vector3.Dot (o, d), k = Vector3.Dot (o, o) - r * r;
				if (k <= 0 || b * b - k < 0) continue;
				float t = -b - MathF.Sqrt (b * b - k);
				if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
					hitInfo = new RaycastHit { distance = t, collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Text : Graphic {
		public string text;
	}

	public class LayoutGroup : MonoBehaviour { }

	public class ScrollRect : MonoBehaviour {
		public RectTransform content;
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		// Set by the host, as the build settings would be.
		public static int sceneCountInBuildSettings = 1;
		static Scene activeScene;

		public static Scene GetActiveScene () => activeScene;

		// Scene files aren't written: loading makes the scene active and clears the objects not kept.
		public static void LoadScene (int sceneBuildIndex) {
			activeScene.buildIndex = sceneBuildIndex;
			foreach (GameObject g in GameObject.all.ToList ())
				if (!g.kept && g.transform.parent == null) Engine.Kill (g);
		}
	}
}
