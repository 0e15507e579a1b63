using System.Collections;
using UnityEngine;
using TMPro;

namespace Beldabex {

/// <summary>
/// Fades a spent-resource indicator and its icon over m_duration while keeping it over a
/// world-space origin; instances can be chained so each one starts the next from an animation
/// event.
/// </summary>
public class ResourceSpentCtrl : MonoBehaviour
{

	#region Constants

	// Event id's
	//
	private const string k_triggerResource = "TriggerResource";
	private const string k_destroy = "Destroy";

	#endregion



	#region Serialized Variables

	/// <summary>
	/// Sampled with elapsed seconds rather than a 0..1 fraction, so the curve's time axis must
	/// cover 0 to m_duration.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_opacityAnimCurve;

	[SerializeField]
	private float m_duration = 1.2f;

	/// <summary>
	/// Stores ref to component that we will be dynamically changing
	/// </summary>
	//
	[SerializeField]
	private Transform m_imageParent;
	[SerializeField]
	private Transform m_resourceParent;

	#endregion



	#region Fields

	/// <summary>
	/// Tracks Parent so we can attached to it
	/// on exit.
	/// </summary>
	//
	public Transform Parent { get; private set; }

	// Track number of resources we're going to spawn,
	// and where we are in that list
	//
	private int m_index = 0;

	/// <summary>
	/// Seconds since the fade coroutine started; reset on every PlayAnimation.
	/// </summary>
	private float m_elapse = 0;

	/// <summary>
	/// Allow us to shutdown our coroutine if we want to
	/// destroy early
	/// </summary>
	//
	private Coroutine m_coroutine;

	// Anim ctrls
	//
	private Animator m_animator;
	private Alvotia.Animation.AnimationEventDispatcher m_dispatcher;

	/// <summary>
	/// Parent GO holding instance of UI that will adjust alpha
	/// </summary>
	//
	private GameObject m_rootUI;

	private UnityEngine.UI.Image[] m_uiELements;

	[SerializeField]
	private TextMeshProUGUI m_amount;

	public string Amount
	{
		set
		{
			// Null or empty hides the label text; otherwise 5 shows as "-5".
			m_amount.text = string.IsNullOrEmpty(value) ? string.Empty : "-" + value;
		}
	}

	/// <summary>
	/// Track where we are transforming from
	/// </summary>
	//
	private Transform m_origin;

	private ResourceSpentCtrl m_nextResource;

	#endregion



	#region Unity Events

	void Start()
	{
		/* [HACK] For presentation only. */
		m_resourceParent.parent.localScale = Vector3.one;

		// Cache references for our animations
		// and our escape
		//
		m_animator			= GetComponentInChildren<Animator>();
		m_dispatcher		= GetComponentInChildren<Alvotia.Animation.AnimationEventDispatcher>();

		// Without a dispatcher the trigger and destroy events never arrive, so the object is never
		// recycled and the next resource never starts.
		if (m_dispatcher != null)
		{
			m_dispatcher.CustomAnimationEvent += OnDispatchedEvent;
		}
	}

	#endregion



	#region Public Functions
	
	/// <summary>
	/// Takes ownership of the image: it is reparented here and recycled along with this indicator
	/// on the destroy event.
	/// </summary>
	public void SetUI(UnityEngine.UI.Image img)
	{
		// Set parent
		//
		img.transform.SetParent(m_imageParent);

		// Cannot do RectTransform because we need to disable anchors
		//
		img.transform.localScale = Vector3.one;
		// Scale and position are reset after reparenting so the image sits at the parent's origin
		// whatever its previous parent was.
		img.transform.localPosition = Vector3.zero;

		// Track GO for deletion
		//
		m_rootUI = img.gameObject;

		// Populate the img UI
		//
		var view = m_rootUI.GetComponent<UISingleView>();

		if (view)
		{
			view.ResetView();
		}

		// Cache UI elements

		m_uiELements = img.GetComponentsInChildren<UnityEngine.UI.Image>();
	}

	public void SetOrigin(Transform pos)
	{
		m_origin = pos;
	}

	public void SetParent(Transform trans)
	{
		Parent = trans;
		this.transform.SetParent(trans);

		this.transform.localScale = Vector3.one;
		this.transform.localPosition = Vector3.zero;
	}

	public void SetNextResource(ResourceSpentCtrl indicator)
	{
		m_nextResource = indicator;
	}

	#endregion



	#region Private Functions

	void OnDispatchedEvent(string id)
	{
		switch(id)
		{
		case k_triggerResource:

			TriggerNextResource();

			break;

		case k_destroy:

			// The fade is stopped first so it cannot write alpha again after the reset below.
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}

			// Alpha goes back to 1 because the images are recycled and would otherwise be reused
			// invisible.
			foreach (var img in m_uiELements ?? new UnityEngine.UI.Image[0])
			{
				var color = img.color;
				color.a = 1;

				img.color = color;
			}

			if (m_rootUI != null)
			{
				// Detached before recycling so the image is not recycled along with this object's
				// hierarchy a second time.
				m_rootUI.transform.SetParent(null);
				m_rootUI.Recycle();
			}

			this.gameObject.Recycle();

			break;
		}
	}

	/// <summary>
	/// Runs until m_elapse reaches m_duration; at 60 fps and 1.2 s that is about 72 frames.
	/// </summary>
	IEnumerator Update_cr()
	{
        m_elapse = 0;

		float pct = 0;
		Color col = Color.white;

		// Perform logic for duration
		//
		while (m_elapse < m_duration)
		{
			pct = m_opacityAnimCurve.Evaluate(m_elapse);

			if (m_amount != null)
			{
				col = m_amount.color;
				col.a = pct;
				m_amount.color = col;
			}

			if (m_uiELements != null &&
				m_uiELements.Length > 0)
			{
				for (int ii = 0; ii < m_uiELements.Length; ++ii)
				{
					col = m_uiELements[ii].color;
					col.a = pct;
					m_uiELements[ii].color = col;
				}
			}
			if (m_origin != null)
			{
				// Converts the world origin to screen space each frame so the indicator follows a
				// moving origin; z is dropped so it stays on the canvas plane.
				var pos = Camera.main.WorldToScreenPoint(m_origin.position);
				pos.z = 0;
				
				m_resourceParent.position = pos;
			}

			m_elapse += Time.deltaTime;

			yield return null;
		}
	}

	#endregion



	#region Interface Functions

	/// <summary>
	/// Also usable in edit/preview, so the animator is looked up lazily if Start has not run.
	/// </summary>
	public void PlayAnimation(string id)
	{
		// More logic for "self-editor" functionality (Basically this allows
		// us to run the animnation in the scene)
		//
		if (m_animator == null)
		{
			m_animator = GetComponentInChildren<Animator>();
		}

		if (m_animator == null)
		{
			return;
		}

		m_animator.Play(id);
		// Each call starts a fresh fade; the handle is kept so the destroy event can stop it.
		m_coroutine = StartCoroutine(Update_cr());
	}

	/// <summary>
	/// Hands the origin and parent on so the next indicator in the chain appears at the same place.
	/// </summary>
	void TriggerNextResource()
	{
		// Up index
		//
		++m_index;


		// Call "hook" on next item if it exist, so that animations
		// get the flow.
		//
		if (m_nextResource != null)
		{
			// Prepare it
			//
			m_nextResource.SetOrigin(m_origin);
			m_nextResource.SetParent(Parent);
			m_nextResource.PlayAnimation("Used");
		}
	}
	#endregion
}
}
