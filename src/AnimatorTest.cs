/*
 * Maps keyboard presses to triggers on the Animator attached to the same object, so animation
 * states can be fired by hand. Start caches the Animator, and Update then checks the keys once per
 * frame in a fixed order. Because the checks form an else-if chain, at most one trigger fires per
 * frame, even if several keys go down together.
 */
using UnityEngine;

public class AnimatorTest : MonoBehaviour {

	Animator anim;
	bool automatic;
		
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	void Update () {

		if(Input.GetKeyDown(KeyCode.A)) {
			// A toggles the automatic flag and sends it to the Animator's "automatic" bool; only
			// when it switches on does it also fire "01".
			automatic = !automatic;
			anim.SetBool("automatic", automatic);
			if(automatic) {
				anim.SetTrigger("01");
			}
		}
		else if(Input.GetKeyDown(KeyCode.Alpha1)) {
			anim.SetTrigger("01");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2)) {
		 	anim.SetTrigger("02");
		} 
		else if(Input.GetKeyDown(KeyCode.Alpha3)) {
			// Keys do not map to consecutive trigger names: key 3 fires "05" and key 0 fires "17".
			anim.SetTrigger("05");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha4)) {
			anim.SetTrigger("07");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha5)) {
			anim.SetTrigger("11");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha6)) {
			anim.SetTrigger("12");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha7)) {
			anim.SetTrigger("14");
		} 
		else if(Input.GetKeyDown(KeyCode.Alpha8)) {
			anim.SetTrigger("15");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha9)) {
			anim.SetTrigger("16");
		}
		else if(Input.GetKeyDown(KeyCode.Alpha0)) {
			anim.SetTrigger("17");
		} 
		else if(Input.GetKeyDown(KeyCode.Q)) {
			anim.SetTrigger("18");
		}
		else if(Input.GetKeyDown(KeyCode.W)) {
			anim.SetTrigger("19");
		} 
		else if(Input.GetKeyDown(KeyCode.E)) {
			anim.SetTrigger("20");
		}
		else if(Input.GetKeyDown(KeyCode.R)) {
			anim.SetTrigger("21");
		}
		else if(Input.GetKeyDown(KeyCode.T)) {
			anim.SetTrigger("22");
		}
		else if(Input.GetKeyDown(KeyCode.Y)) {
			anim.SetTrigger("23");
		}
		else if(Input.GetKeyDown(KeyCode.U)) {
			anim.SetTrigger("26");
		}
		else if(Input.GetKeyDown(KeyCode.I)) {
			anim.SetTrigger("27");
		}
	}
}
