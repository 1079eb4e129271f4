using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Planar shadows for cut scenes. changeLight takes the direction of the scene's light,
/// setReceiver the ground object, setCaster gives a player a shadow object that follows the
/// named bone, projected along the light onto the ground plane every frame; terminate removes
/// them all. One shadow per bone: registering a caster twice keeps the first.
/// </summary>
public class PlaneShadow : MonoBehaviour
{
	private static Vector3 lightDirection = new Vector3(0.3f, -1f, 0.3f);
	private static float groundHeight;
	private static readonly List<PlaneShadow> shadows = new List<PlaneShadow>();

	private Transform bone;

	public static void changeLight()
	{
		Light light = FindObjectOfType(typeof(Light)) as Light;
		if (light != null)
		{
			// Forward axis of the light's rotation.
			Quaternion q = light.transform.rotation;
			lightDirection = new Vector3(2f * (q.x * q.z + q.w * q.y), 2f * (q.y * q.z - q.w * q.x), 1f - 2f * (q.x * q.x + q.y * q.y));
		}
		// A light from below or level with the ground would throw no shadow on it.
		if (lightDirection.y > -0.1f)
		{
			lightDirection.y = -0.1f;
		}
	}

	public static void setReceiver(string name)
	{
		GameObject receiver = GameObject.Find(name);
		groundHeight = receiver != null ? receiver.transform.position.y : 0f;
	}

	public static void setCaster(GameObject caster, string boneName)
	{
		if (caster == null)
		{
			return;
		}
		Transform target = FindBone(caster.transform, boneName);
		if (target == null)
		{
			target = caster.transform;
		}
		shadows.RemoveAll(x => x == null);
		foreach (PlaneShadow s in shadows)
		{
			if (s.bone == target)
			{
				return;
			}
		}
		GameObject go = new GameObject("PlaneShadow(" + caster.name + ")");
		go.layer = caster.layer;
		PlaneShadow shadow = go.AddComponent<PlaneShadow>();
		shadow.bone = target;
		shadow.Project();
		shadows.Add(shadow);
	}

	public static void terminate()
	{
		foreach (PlaneShadow s in shadows)
		{
			if (s != null)
			{
				Destroy(s.gameObject);
			}
		}
		shadows.Clear();
	}

	private static Transform FindBone(Transform t, string name)
	{
		foreach (Transform child in t)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindBone(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	void LateUpdate()
	{
		Project();
	}

	/// <summary>Puts this shadow where the light ray through the bone meets the ground.</summary>
	private void Project()
	{
		if (bone == null)
		{
			return;
		}
		Vector3 p = bone.position;
		float t = (groundHeight - p.y) / lightDirection.y;
		transform.position = new Vector3(p.x + lightDirection.x * t, groundHeight + 0.01f, p.z + lightDirection.z * t);
	}
}
