/*
 * Makes a sprite act as a touch or mouse button seen through a HUD camera. A press that raycasts
 * onto its own collider swaps to texture2 and shrinks it with an elastic iTween ease. A release
 * over the same collider restores it, raises TouchDown_Click_Event and plays buttonSound. Start
 * can first fit its scale and position to the screen's aspect ratio, then records the base scale
 * that press and release animate between.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour {
	
	public Sprite texture1;
	
	public Sprite texture2;
	
	/// <summary>
	/// True from a press on this button until the matching release; while it is set, drag frames
	/// keep the pressed look.
	/// </summary>
	private bool isTouchDown = false;
	
	private bool isActive = true;
	
	/// <summary>
	/// Only the sprite swap and scale animation are suppressed; a release over the button still
	/// raises the click event and plays the sound.
	/// </summary>
	private bool disabled = false;
	
	public float offsetX = 0.1f;
	
	public float offsetY = 0.1f;
	
	public bool MultiresPosition = true;
	
	public bool MultiresScale = true;
	
	public bool maintainAspectRation = true;
	
	public int DefaultScreenWidth  = 1024;
	public int DefaultScreenHeight = 768;
	
	private SpriteRenderer  render;
	
	public Camera cam;
	
	/// <summary>
	/// Set by a press that hit this button; a release counts as a click only if its ray lands back
	/// on this same transform.
	/// </summary>
	private Transform selected = null;
	
	public event System.Action<GameObject> TouchDown_Click_Event;
	
	/// <summary>
	/// Base scale read after any multiresolution change, so a press shrinks to px - offsetX, py -
	/// offsetY and a release returns to px, py.
	/// </summary>
	private float px, py;
	
	public int Tagging = 0;
	
	
	public bool hasTexture;
	
	
	
	void Start() 
	{
		
		
		if(cam == null)
			cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
		
		
		
		// Runs before px and py are read, so the pressed and released scales come from the
		// adjusted size.
		if(MultiresScale && MultiresPosition)
			makeMultiresolution(true,true);
		
		else if(MultiresPosition)
			makeMultiresolution(false,true);
		
		else if(MultiresScale)
			makeMultiresolution(true,false);
		
		px = transform.localScale.x;
		py = transform.localScale.y;
		
		// Normal and Selected use render when hasTexture is set, and createRect always does, so
		// they need Start to have run.
		render = gameObject.GetComponent<SpriteRenderer>();
		
	}
	
	public void SetActive(bool s)
	{    isActive = s;} 
	
	public bool GetActive()
	{      return isActive;}
	
	public void SetDisable(bool s)
	{    disabled = s;}
	
	public bool isDisabled()
	{    return disabled;}
	
	public void Normal()
	{
		if(hasTexture)
			render.sprite = texture1;  
	}
	
	public void Selected()
	{
		if(hasTexture)
			render.sprite = texture2;  
	}
	
	void Update()
	{
		// SetActive(false) stops all input handling and leaves the current sprite and scale as
		// they are.
		if(isActive)
		{
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Application.platform == RuntimePlatform.Android)
			{
				for(int i = 0;i < Input.touchCount; i++)
				{
					Touch t = Input.GetTouch(i);
					
					ray = cam.ScreenPointToRay(t.position);
					
					if(t.phase == TouchPhase.Began)
					{
						// Rays reach at most 100 units, and only a hit on this button's own
						// collider starts a press.
						if(Physics.Raycast(ray, out hit, 100) && hit.collider.transform == transform)
						{
							selected  = transform;
							isTouchDown = true;
							
							if(!disabled)
							{
								if(hasTexture)
									render.sprite = texture2;
								iTween.ScaleTo (gameObject, iTween.Hash ("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
							}
						}
						
						
					}
					if(t.phase == TouchPhase.Moved)
					{
						if(selected && !disabled)
						{
							if(Physics.Raycast(ray, out hit, 100) && selected == hit.collider.transform)
							{
								
								if(isTouchDown)
								{
									if(hasTexture)
										render.sprite = texture2;
									iTween.ScaleTo (gameObject, iTween.Hash ("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
								}
								else{
									iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
								}
							}
						}
					}
					if(t.phase == TouchPhase.Ended)
					{
						if(selected)
						{
							if(isTouchDown)
							{
								isTouchDown = false;
								
								if(!disabled)
								{
									iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
									if(hasTexture)
										
										render.sprite = texture1;
								}
							}
							// A release after dragging off the button only restores its look; no
							// event fires.
							if(Physics.Raycast(ray, out hit, 100) && TouchDown_Click_Event != null && selected == hit.collider.transform)
							{
								TouchDown_Click_Event(transform.gameObject);
								
								audio.PlayOneShot(buttonSound);
								
							}
							
							
							selected  = null;		
						}
					}
					
				}
				
			}
			
			else
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(Physics.Raycast(ray, out hit, 100) && hit.collider.transform == transform)
					{
						selected  = transform;
						isTouchDown = true;
						
						if(!disabled)
						{
							if(hasTexture)
								render.sprite = texture2;
							iTween.ScaleTo (gameObject, iTween.Hash ("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
						}
					}
					
					
				}
				// GetMouseButton is also true on the press frame, so this runs right after the
				// press branch; the else-if below runs only on the release frame, when
				// GetMouseButton is false.
				if(Input.GetMouseButton(0))
				{
					if(selected && !disabled)
					{
						if(Physics.Raycast(ray, out hit, 100) && selected == hit.collider.transform)
						{
							
							if(isTouchDown)
							{
								if(hasTexture)
									render.sprite = texture2;
								iTween.ScaleTo (gameObject, iTween.Hash ("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
							}
							else{
								iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
							}
						}
					}
				}
				else if(Input.GetMouseButtonUp(0))
				{
					if(selected)
					{
						if(isTouchDown)
						{
							isTouchDown = false;
							
							if(!disabled)
							{
								iTween.ScaleTo (gameObject, iTween.Hash ("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
								if(hasTexture)
									
									render.sprite = texture1;
							}
						}
						if(Physics.Raycast(ray, out hit, 100) && TouchDown_Click_Event != null && selected == hit.collider.transform)
						{
							TouchDown_Click_Event(transform.gameObject);
							
							audio.PlayOneShot(buttonSound);
							
						}
						
						
						selected  = null;		
					}
				}
				
			}
		}
	}
	
	
	/// <summary>
	/// Builds a screen rectangle centred on the sprite, flipping y with Screen.height because GUI
	/// coordinates grow downward.
	/// </summary>
	private Rect createRect()
	{
		return new Rect(cam.WorldToScreenPoint(transform.position).x - Utils.getX(render.sprite.rect.width)/2, Screen.height -cam.WorldToScreenPoint(transform.position).y - Utils.getY(render.sprite.rect.height) / 2, 
		                Utils.getX(render.sprite.textureRect.width), Utils.getY(render.sprite.textureRect.height));
	}
	
	
	
	
	public AudioClip buttonSound;
	
	
	//MULTIRES FUNCTION
	public void  makeMultiresolution(bool MultiresScale, bool MultiresPosition)
	{
		float currentWidth = Screen.width;
		float currentHeight = Screen.height;
		
		float cScaleX = transform.localScale.x;   //sprite
		float cScaleY = transform.localScale.y;   //sprite
		
		// Both axes use one factor, the current aspect ratio over
		// DefaultScreenWidth/DefaultScreenHeight: on 1920x1080 with 1024x768, a scale of 1 becomes
		// 1 * 768 / 1024 * 1920 / 1080, about 1.33.
		float cScaleXl = ((cScaleX * DefaultScreenHeight) / DefaultScreenWidth) * currentWidth / currentHeight;
		float cScaleYp = (cScaleY * DefaultScreenHeight) / DefaultScreenWidth * currentWidth / currentHeight;
		
		if(MultiresScale)
		{
			// Without aspect keeping, only x is stretched.
			if(!maintainAspectRation)
				transform.localScale = new Vector3(cScaleXl, transform.localScale.y, transform.localScale.z);
			else
				transform.localScale = new Vector3(cScaleXl, cScaleYp, transform.localScale.z);
			
		}
		
		if(MultiresPosition)
		{
			// Only x moves, by the same factor, so x 2 becomes about 2.67 on 1920x1080.
			float cPosX	=  (transform.localPosition.x * DefaultScreenHeight) / DefaultScreenWidth * currentWidth / currentHeight;
			transform.localPosition = new Vector3(cPosX, transform.localPosition.y,transform.localPosition.z);   
		}
	}
	
}
