/*
 * Enlarges a button while it is pressed and shrinks it back afterwards. Update moves the scale
 * toward (1 + incrementarTamano) times the scale saved in Awake, or back to that saved scale, at
 * velocidadCambioTamano per second on x. For example, with a normal scale of 1, an increment of
 * 0.2 and a speed of 0.3, the button reaches 1.2 in about 0.67 s.
 */
using UnityEngine;

public class IncrementScaleWhenTouch : MonoBehaviour
{
	public float incrementarTamano = 0.2f;
	public float velocidadCambioTamano = 0.3f;
	
	private bool _selected;
	
	public bool selected
	{
		get { return _selected; }
		set {
			_selected = value;
		}
	}
	
	private Vector3 _normalScale;
	
	void Awake()
	{
		_normalScale = transform.localScale;
	}
	// Update is called once per frame
	void Update ()
	{
		// With an AnimatedButton on the object, the scale is left alone whenever it is not
		// selected.
		if (!_selected && GetComponent<AnimatedButton>() != null)
		{
			return;
		}
		Vector3 v = transform.localScale;
		v.x += Time.deltaTime * velocidadCambioTamano * (_selected ? 1 : -1);
		// The y step is multiplied by the normal aspect ratio, so non-square objects grow in
		// proportion.
		v.y += Time.deltaTime * velocidadCambioTamano * (_selected ? 1 : -1) * _normalScale.y/_normalScale.x;
		
		// Both clamps test x only and then set y from the normal scale, so the two axes land on
		// exact values at each limit.
		if (v.x > _normalScale.x*(1+incrementarTamano))
		{
			v.x = _normalScale.x*(1+incrementarTamano);
			v.y = _normalScale.y*(1+incrementarTamano);
		}
		
		if (v.x < _normalScale.x)
		{
			v.x = _normalScale.x;
			v.y = _normalScale.y;
		}
		
		transform.localScale = v;
	}
	
	void buttonDown()
	{
		if (!enabled)
			return;
		_selected = true;
	}
	
	void buttonUp()
	{
		_selected = false;
	}
}
