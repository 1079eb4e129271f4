/*
 * Starts the halfspeed clip, then alternates clips by fixed-step count: dribbleB after 100 steps,
 * dribbleA after 50 more, repeating.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

	float i;
	bool dribble;

	void Awake () {

	}
	void Start () {
		animation.CrossFade("halfspeed");
	}

	void FixedUpdate () {
		i++;
		if(!dribble){
			if(i>=100){
				animation.CrossFade("dribbleB",0.1f);
				dribble=true;
				i=0;
			}
		}else{
			if(i>=50){
				animation.CrossFade("dribbleA",0.1f);
				dribble=false;
				i=0;
			}
		}
	}
}
