/*
 * Pulses a GameObject's scale between its starting size and that size enlarged by
 * incrementarTamano, at velocidadCambioTamano units per second along x, with y kept in the same
 * proportion. Turning animationON off drives the scale back down to the start size and then holds
 * it. buttonDown freezes the scale where it is until buttonUp.
 */
using UnityEngine;

public class AnimatedButton : MonoBehaviour {
	public float incrementarTamano = 0.2f;
	public float velocidadCambioTamano = 0.3f;
	public bool _animationON = true;
	public bool animationON{get{return _animationON;}set{_animationON = value;}}
	private float _animationStatus;
	private Vector3 _normalScale;
	private bool _blockAnimation;

	public void Awake(){
		_blockAnimation = false;
		_animationStatus = 0f;
		_normalScale = transform.localScale;
	}

	void Update () {
		if(_blockAnimation){
			return;
		}
		if(!_animationON){
			// Exact float comparison works here because the clamp below assigns _normalScale.x
			// itself.
			if(transform.localScale.x == _normalScale.x){
				return;
			}
			velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
		}
		_animationStatus += Time.deltaTime;
		Vector3 tempScale = transform.localScale;
		tempScale.x = tempScale.x + Time.deltaTime * velocidadCambioTamano;
		tempScale.y = tempScale.y + Time.deltaTime * velocidadCambioTamano * _normalScale.y / _normalScale.x;
		// Example: normal x 1, incrementarTamano 0.2, speed 0.3: x reaches 1.2 after about 0.67 s,
		// then the speed turns negative and x shrinks back.
		if(tempScale.x > _normalScale.x * (1 + incrementarTamano)){
			tempScale.x = _normalScale.x * (1 + incrementarTamano);
			tempScale.y = _normalScale.y * (1 + incrementarTamano);
			velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0f;
		}
		if(tempScale.x < _normalScale.x){
			tempScale.x = _normalScale.x;
			tempScale.y = _normalScale.y;
			velocidadCambioTamano = Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0f;
		}
		transform.localScale = tempScale;
	}
	
	private void buttonDown(){
		_blockAnimation = true;
	}
	
	private void buttonUp(){
		_blockAnimation = false;
		_animationStatus = 0f;
	}
}
