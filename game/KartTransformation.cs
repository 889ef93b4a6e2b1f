/*
 * Tracks whether the kart is in kart form, hovercraft form, or changing between them, and times
 * the change. ToggleHoverMode starts a change, raises OnTransformationStart and plays the matching
 * animation, which is also synced online when an OnlineKartController is present. Update counts
 * TransformationTime seconds, then sets the final mode and raises OnTransformationComplete. Both
 * events are raised without a null check, so a handler must already be subscribed.
 */
using UnityEngine;

public class KartTransformation : MonoBehaviour {
	public delegate void TransformationStartAction(KartMode mode);
	public delegate void TransformationCompleteAction(KartMode mode);

	public KartMode Mode {
		get{ return m_Mode;}
	}
	
	public float TransformationTime;
	
	public event TransformationStartAction OnTransformationStart;
	public event TransformationCompleteAction OnTransformationComplete;
	
	private float m_CurrentTime;
	private KartMode m_Mode;
    private KartWheelGeomController geomController;
    private string kartName;
	
	private void Awake() {
		geomController = GetComponent<KartWheelGeomController>();
	}
    private void Start() {
        Transform [] tran = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform li in tran)
        {
            // The name of the child tagged MyKart prefixes the animation clip names; if several
            // children have the tag, the last one found wins.
            if (li.gameObject.tag == "MyKart")
            {
                kartName = li.gameObject.name;
            }

        }
    }
	/// <summary>
	/// Sets the mode directly, without events, animation or timing.
	/// </summary>
	public void SetKartMode(KartMode KartTheMode)
	{
		m_Mode = KartTheMode;
	}
	
	private void Update () {
		if ( m_Mode == KartMode.TransitioningToKart || m_Mode == KartMode.TransitioningToHovercraft ) {
			m_CurrentTime += Time.deltaTime;
			
			if (m_CurrentTime >= TransformationTime) {
				m_CurrentTime = 0.0f;
				
				switch(m_Mode) {
				case KartMode.TransitioningToKart:
					
					m_Mode = KartMode.Kart;
					
					// Mode is final before the event fires, so handlers that read Mode see the new
					// form.
					OnTransformationComplete( KartMode.Kart );
					break;
					
				case KartMode.TransitioningToHovercraft:
					
					m_Mode = KartMode.Hovercraft;
					
					OnTransformationComplete( KartMode.Hovercraft );
					
					// Hover geometry is applied at the end of the change, while OutOfHover runs at
					// the start of the opposite change.
					GetComponent<KartWheelGeomController>().IntoHover();
                    
					break;
				default:
					break;
				}
			}
		}
	}
	
	public void ToggleHoverMode() {
		switch( m_Mode ){
		case KartMode.Kart:
			m_Mode = KartMode.TransitioningToHovercraft;
			OnTransformationStart( KartMode.TransitioningToHovercraft );
            GetComponentInChildren<Animation>().Play(kartName+"_IntoHover");
            if (GetComponent<OnlineKartController>() != null)
            {
                GetComponent<OnlineKartController>().SyncAnimation("IntoHover");
            }
			break;
			
		case KartMode.Hovercraft:
			m_Mode = KartMode.TransitioningToKart;
			OnTransformationStart( KartMode.TransitioningToKart );
			GetComponent<KartWheelGeomController>().OutOfHover();
            GetComponentInChildren<Animation>().Play(kartName + "_IntoRacer");
            if (GetComponent<OnlineKartController>() != null)
            {
                GetComponent<OnlineKartController>().SyncAnimation("IntoRacer");
            }
			break;
		// Toggling while a change is in progress does nothing.
		default:break;
		}
	}
}
