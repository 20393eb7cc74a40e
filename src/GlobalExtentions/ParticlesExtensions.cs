/*
 * Instantiates copies of a ParticleSystem with local scale reset to one. One copy is placed at a
 * world position, played and destroyed after duration seconds. One is parented at a local position
 * and optionally played. One is left unparented and not played, and the caller owns the lifetime
 * of the last two.
 */
using UnityEngine;

namespace GlobalExtentions
{
	public static class ParticlesExtensions
	{
		public static ParticleSystem ParticleTemporalClone(ParticleSystem system, Vector3 position,
			float duration = 1.0f)
		{
			var clone = Object.Instantiate(system);

			clone.transform.position = position;
			clone.transform.localScale = Vector3.one;

			clone.Play();

			Object.Destroy(clone.gameObject, duration);

			return clone;
		}

		public static ParticleSystem ParticleClone(ParticleSystem system, Transform parent, Vector3 localPosition,
			bool play = true)
		{
			var clone = Object.Instantiate(system);

			clone.transform.SetParent(parent);
			clone.transform.localScale = Vector3.one;
			clone.transform.localPosition = localPosition;

			if (play)
			{
				clone.Play();
			}

			return clone;
		}

		public static ParticleSystem ParticleClone(ParticleSystem system)
		{
			var clone = Object.Instantiate(system);

			clone.transform.localScale = Vector3.one;
			return clone;
		}
	}
}
