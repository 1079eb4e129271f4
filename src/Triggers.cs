/*
 * Only holds the parameterType enum of ten values; no behaviour.
 */
using UnityEngine;

public class Triggers : MonoBehaviour {
	public enum parameterType{
		Kick,
		Header,
		Speed,
		Toughness,
		Agility,
		Assist,
		Control,
		Defense,
		Jump,
		Saving,
	}
}
