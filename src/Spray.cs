using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spray : MonoBehaviour {

	Animal animal;
	MoveAbility moveAbility;
	Health health;

	public AudioSource audio;
	Coroutine attackCoroutine;

	void Start(){
		audio.volume = 10f;
	}

	void OnTriggerEnter(Collider col){
		animal = col.GetComponent<Animal>();
		if(animal!=null && animal.side==0){
			// Entering restarts the attack; the speed halving of the stopped coroutine is undone
			// first, on the animal it slowed, so the slow does not stack or stay.
			if(attackCoroutine!=null){
				StopCoroutine(attackCoroutine);
				moveAbility.speedMultiplyer*=2;
			}
			moveAbility = animal.GetAbility<MoveAbility>();
			health = animal.GetAbility<Health>();

			attackCoroutine = StartCoroutine(AttackCoroutine(5f));
		}else
			animal = null;
	}
		
	void OnTriggerExit(Collider col){
		Animal anim = col.GetComponent<Animal>();
		if(anim != null && anim == animal){
			animal = null;
			audio.Stop();
		}
	}

	IEnumerator AttackCoroutine(float duration){
		// Halves speed for the duration and restores it at the end.
		moveAbility.speedMultiplyer*=0.5f;
		float t = Time.time + duration;
		while(t>Time.time){
			// Deals 10 damage per second, scaled by frame time.
			health.ApplyDamage(Time.deltaTime*10f,true,false);

			if(!audio.isPlaying){
				audio.Play();
			}

			yield return 0;
		}
		moveAbility.speedMultiplyer*=2;

		attackCoroutine = null;
	}
}
