/*
 * Drives the camera of a model preview scene: it frames whichever model the previewer reports,
 * scales floor and lights to that model's size, and lets the user orbit, pan and zoom in free
 * views or tween to fixed isometric, oblique or third-person views. The previewer's new-model
 * event reaches HandleNewModelDisplayedEvent, which measures the model and calls MoveViewToFocus
 * to pick a MoveTo method by CurView. Each MoveTo method calls PreMoveReset, turns controls off
 * and starts iTweens, and the camera tween's completion callback CameraMoveComplete turns controls
 * back on. Orbiting turns the model, not the camera, around _focusPoint, which panning shifts and
 * each MoveTo resets. TakeScreenshot is a coroutine that captures the screen and hands a PNG to
 * the hosting page.
 */
using UnityEngine;
using ELVEVIO.ITween;
using System.Collections;
using System;

public class ELVEVIOPreviewController : MonoBehaviour
{
	/// <summary>
	/// Static flag, true from the start of TakeScreenshot until its last step, so other code can
	/// tell a capture is in progress.
	/// </summary>
	public static bool AwaitingSS = false;

	public ELVEVIOModelPreviewer Previewer;
	public Camera View;

	public GameObject Enviroment;
	public GameObject LightContainer;

	/// <summary>
	/// One entry per Light found under LightContainer in Awake; stays null when there is no
	/// container or no lights, and the model handler then skips light scaling.
	/// </summary>
	private LightPODO[] _lights;
	
	// In Range [0.01, 10]
	[Range(0.01f, 10.0f)]
	public float CameraAdjustTime = 1.5f;

	// Camera Focus
	private Vector3 _focusPoint;
	private Bounds	_modelBounds;
	/// <summary>
	/// Centre of the model's bounds on the Y axis only, with X and Z kept at zero; the camera
	/// target in the free view and the centre of the pan limit.
	/// </summary>
	private Vector3 _modelOriginalPos;

	// Control
	private ELVEVIOVirtualJoystick _rotJoystick;
	private ELVEVIOVirtualJoystick _zoomJoystick;

	public AudioClip ShutterSound;

    // Remnants - used to scale to scale enviroment down. Mostly deprecated
	private float _cameraDistConst		= 1.3f;
	/// <summary>
	/// Free-view camera distance is _cameraDistConst * _modelExtents / _extentsDistConst, so a
	/// model with extents 0.73 sits 1.3 units away.
	/// </summary>
	private float _extentsDistConst		= 0.73f;
	private float _shadowScaleConst		= 0.3f;
	private Vector3 _shadowStartScale	= Vector3.one;
	public bool EnviromentScales		= false;

	// Light
	private float _lightConst = 0.3f;
	private Vector3 _containerStartScale = Vector3.one;
	
	public ELVEVIOViews CurView = ELVEVIOViews.Default;

	public float CamJoystickSpeed = 1.5f;
	public float CamDragSpeed = 2.5f;

	/// <summary>
	/// False while a view tween runs; the input handlers and MoveViewToFocus leave the camera alone
	/// until CameraMoveComplete sets it back.
	/// </summary>
	private bool _cameraControlsEnabled = true;
	public bool UseJoystickRot = false;
	/// <summary>
	/// Last mouse position seen while dragging; Vector2.zero means no previous sample, so the first
	/// frame of a drag only records a position.
	/// </summary>
	private Vector2 _prevMousePos = Vector2.zero;

	public float CameraZoomSpeed	= 0.03f;

	/// <summary>
	/// Reference model size for movement: speeds and the pan limit are multiplied by _modelExtents
	/// / _moveConst, so a model with extents 0.6 moves twice as fast as one with 0.3.
	/// </summary>
	private float _moveConst	= 0.3f;
	/// <summary>
	/// Reference size for orthographic views: size = 0.18 * _modelExtents / 0.14, so extents 0.7
	/// gives an orthographic size of 0.9.
	/// </summary>
	private float _orthConst	= 0.14f;

	/// <summary>
	/// Length of the bounds' half-size vector, the single size measure behind camera distances,
	/// move speeds, the pan limit, orthographic size and light scale; zero until a model is
	/// measured, which makes every speed zero.
	/// </summary>
	private float _modelExtents = 0.0f;

	/// <summary>
	/// Largest angle, in degrees, allowed between the camera's up and the model's up after an
	/// orbit.
	/// </summary>
	public int CamYClamp = 45;

	public float CameraMoveSpeed = 0.01f;
	/// <summary>
	/// The focus may move at most MaxCamPan * _modelExtents / _moveConst from the model centre.
	/// </summary>
	public float MaxCamPan = 1.0f;

	private void Awake()
	{
		// Sanity Checks
		if(Previewer == null || View == null)
		{
			Debug.LogError("ELVEVIOPreviewController: Not all variables set up in inspector.", gameObject);
		}
		// The environment's inspector scale is the base that HandleNewModelDisplayedEvent
		// multiplies when EnviromentScales is set.
		if(Enviroment != null)
		{
			_shadowStartScale = Enviroment.transform.localScale;
		}
		else
		{
			Debug.LogWarning("ELVEVIOPreviewController: No floor linked up in Inspector.", gameObject);
		}

		if(LightContainer == null)
		{
			Debug.LogWarning("ELVEVIOPreviewController: No lights linked up in Inspector.", gameObject);
		}
		else
		{
			Light[] lightComponents = LightContainer.GetComponentsInChildren<Light>();

			// Saved so each model sets the container scale from this base instead of compounding
			// the last model's scale.
			_containerStartScale = LightContainer.transform.localScale;
			
			// Sanity Check
			if(lightComponents == null || lightComponents.Length == 0)
			{
				Debug.LogWarning("ELVEVIOPreviewController: No lights found under " + LightContainer.gameObject + ".", gameObject);
			}
			else
			{
				// Fill with Light PODOs
				_lights = new LightPODO[lightComponents.Length];
				for(int i = 0; i < lightComponents.Length; i++)
				{
					// Uses an implicit conversion from Light to LightPODO, giving the entry that
					// later supplies TheLight and OriginalRange.
					_lights[i] = lightComponents[i];
				}
			}
		}

		// Event assignment
		Previewer.NewModelDisplayedEvent += HandleNewModelDisplayedEvent;
		
		// This code is only if there is a model in the inspector already (model not loaded from directory)
		if(Previewer.GetPreviewedIndex() != -1)
		{
			// Immediately move camera to model
			// First, get extents and center
			Vector3 pos;
			Bounds bounds;
			// Only the bounds are used here; the handler called below measures the model again and
			// stores the results.
			GetTotalBoundsAndPosOf(Previewer.GetPreviewedInstance(), out pos, out bounds);
			// With this set, the light scale the first model computes in
			// HandleNewModelDisplayedEvent comes out to 1, so the lights keep their inspector
			// ranges for it.
			// Set light const based on model
			_lightConst = bounds.extents.magnitude;
			
			// Then, call event
			HandleNewModelDisplayedEvent();
		}
		
		// Created last; Update is the first code that reads them.
		_rotJoystick = new ELVEVIOVirtualJoystick();
		_zoomJoystick = new ELVEVIOVirtualJoystick();
	}

	/// <summary>
	/// True for every view except the two isometric and two oblique ones; only these free views
	/// accept orbit, pan and zoom input.
	/// </summary>
	private bool ViewIsFree()
	{
		if(CurView != ELVEVIOViews.IsoLeft && CurView != ELVEVIOViews.IsoRight
		   && CurView != ELVEVIOViews.ObliqueFront && CurView != ELVEVIOViews.ObliqueRear)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void Update()
	{
		// Camera input is read only in free views, while Space and F work in every view.
		if(ViewIsFree())
		{
			HandleCameraRotationControls();

			HandleCameraZControls();

			HandlePanControls();
		}
		
		// Input Checking //

		if(Input.GetKeyDown(KeyCode.Space))
		{
			TogglePauseAnimation();
		}
		
		if(Input.GetKeyDown(KeyCode.F))
		{
			// F re-runs the tween for the current view, bringing the camera back to its framing
			// after panning or orbiting.
			MoveViewToFocus();
		}
	}

	private void HandlePanControls()
	{
		if(_cameraControlsEnabled)
		{
			Vector3 camMove = Vector3.zero;
			Vector3 camRight = View.transform.right;
			// Camera up with its component along the model's forward axis removed, so W and S move
			// at right angles to that axis.
			Vector3 pseudoForward = View.transform.up - Vector3.Dot(View.transform.up, Previewer.transform.forward) *
				Previewer.transform.forward;

			// Per-frame step, not scaled by frame time: with CameraMoveSpeed 0.01 and extents 0.6
			// the step is 0.02, halved to 0.01 unless Left Shift is held.
			float actualSpeedToMove = CameraMoveSpeed * (_modelExtents / _moveConst);

			if(!Input.GetKey(KeyCode.LeftShift))
			{
				actualSpeedToMove *= 0.5f;
			}

			if(Input.GetKey(KeyCode.W))
			{
				camMove += pseudoForward * actualSpeedToMove;
			}
			if(Input.GetKey(KeyCode.S))
			{
				camMove += -pseudoForward * actualSpeedToMove;
			}
			if(Input.GetKey(KeyCode.A))
			{
				camMove += -camRight * actualSpeedToMove;
			}
			if(Input.GetKey(KeyCode.D))
			{
				camMove += camRight * actualSpeedToMove;
			}
			
			// And lastly mouse wheel press
			if(Input.GetMouseButton(2))
			{
				// Middle-button dragging moves against the mouse delta, so the scene appears to
				// follow the cursor.
				camMove  -= pseudoForward * Input.GetAxis("Mouse Y") * actualSpeedToMove;
				camMove  -= camRight * Input.GetAxis("Mouse X") * actualSpeedToMove;
			}

			// Enforce MaxCamPan, make that relative I guess
			Vector3 proposedFocus = _focusPoint + camMove;
			// The limit is measured from the model centre to where the focus would end up after
			// this frame's move.
			float curFocusModelDistance = Vector3.Distance(proposedFocus, _modelOriginalPos);
			float camPanConstraint = MaxCamPan * (_modelExtents / _moveConst);
			if(curFocusModelDistance > camPanConstraint)
			{
				camMove = camMove.normalized * (camPanConstraint - curFocusModelDistance);
			}

			View.transform.position += camMove;
			// The focus moves with the camera, so later orbits and zooms work around the panned
			// point.
			_focusPoint += camMove;
		}
	}
	
	public void TogglePauseAnimation()
	{
		AnimationState[] states = Previewer.GetAllAvailableLegacyAnimations();
		if(states != null)
		{
			// Flips the previewed animation's speed between 1 and 0, pausing or resuming it; a
			// speed of 0.25 would become 0.75.
			states[Previewer.GetPreviewedAnimIndex()].speed = 1.0f - states[Previewer.GetPreviewedAnimIndex()].speed;
		}
	}

	private void HandleCameraZControls()
	{
		if(Input.GetMouseButton(1))
		{
			// Holding the right button makes a virtual joystick: the first frame sets its origin
			// and later frames read its vertical output as a zoom step.
			if(!_zoomJoystick.IsActive())
			{
				_zoomJoystick.FingerStart(Input.mousePosition, 1);
			}
			else
			{
				_zoomJoystick.FingerMove(Input.mousePosition, 1);

				if(_cameraControlsEnabled && ViewIsFree())
				{
					Vector2 resultVec = Vector2.zero;
					float resultMag = 0.0f;
					
					_zoomJoystick.GetOutput(out resultVec, out resultMag);

					Vector3 camMove = new Vector3(0.0f, 0.0f, resultVec.y);
					
					float actualSpeedToMove = CameraZoomSpeed * (_modelExtents / _moveConst);
					camMove *= resultMag * actualSpeedToMove;
					
					// We want the camera to zoom to the model instead of center where the camera is facing
					ZoomRelativeToModel(camMove, actualSpeedToMove);
				}
			}
		}
		else
		{
			// Releasing the button ends the joystick, so the next press starts from a new origin.
			_zoomJoystick.FingerEnd(1);
		}

		if(_cameraControlsEnabled && ViewIsFree())
		{
			Vector3 camMove = new Vector3(0.0f, 0.0f, 1.0f);
			
			// Positive wheel input gives a negative step, moving the camera back along its view
			// axis: wheel 0.1 with extents 0.6 gives -0.2.
			float actualSpeedToMove = -Input.GetAxis("Mouse ScrollWheel") * (_modelExtents / _moveConst);

			if(actualSpeedToMove != 0)
			{
				camMove *= actualSpeedToMove;

				// We want the camera to zoom to the model instead of center where the camera is facing
				ZoomRelativeToModel(camMove, actualSpeedToMove);
			}
		}
	}

	private void ZoomRelativeToModel(Vector3 cameraMoveVec, float speedToMove)
	{
		// Moves along the camera's own axes; afterwards the focus's camera-space z is how far
		// ahead of the camera it still lies.
		View.transform.Translate(cameraMoveVec, Space.Self);
		
		Vector3 focusInCameraSpace = View.transform.InverseTransformPoint(_focusPoint);
		if(focusInCameraSpace.z < speedToMove)
		{
			// Steps back the distance to the focus plus 0.01 (at most the step), so a camera carried
			// past the focus ends 0.01 in front of it and LookRotation never gets a zero vector.
			float speedModification = Mathf.Min(speedToMove, Vector3.Distance(View.transform.position, _focusPoint)
			             + 0.01f);
			View.transform.Translate(new Vector3(0.0f, 0.0f, -speedModification), Space.Self);
		}
	}
	
	private void HandleCameraRotationControls()
	{
		// Control methods: Joystick and Drag.
		if(UseJoystickRot)
		{
			if(Input.GetMouseButton(0))
			{
				if(!_rotJoystick.IsActive())
				{
					// In joystick mode the left button's output, scaled by its magnitude and
					// CamJoystickSpeed, becomes the orbit angles.
					_rotJoystick.FingerStart(Input.mousePosition, 0);
				}
				else
				{
					_rotJoystick.FingerMove(Input.mousePosition, 0);

					if(_cameraControlsEnabled)
					{
						Vector2 resultVec = Vector2.zero;
						float resultMag = 0.0f;
						_rotJoystick.GetOutput(out resultVec, out resultMag);
						Vector3 camRotation = new Vector3(resultVec.x, resultVec.y, 0.0f);
						camRotation *= resultMag * CamJoystickSpeed;
						RotateCameraAroundFocus(camRotation);
					}
				}
			}
			else
			{
				_rotJoystick.FingerEnd(0);
			}
		}
		// Default
		else
		{
			if(Input.GetMouseButton(0))
			{
				Vector2 curMousePosition = Input.mousePosition;
				if(_prevMousePos != Vector2.zero && _cameraControlsEnabled)
				{
					Vector3 delta = curMousePosition - _prevMousePos;
					// Only the direction of the mouse delta is used, so each frame turns by
					// CamDragSpeed degrees whatever the mouse speed; moves of 0.75 pixels or less
					// are ignored.
					Vector2 normalizedDelta = delta.normalized;
					
					if(delta.magnitude > 0.75f)
					{
						Vector3 camRotation = new Vector3(normalizedDelta.x, normalizedDelta.y, 0.0f);
						camRotation *= CamDragSpeed;
						RotateCameraAroundFocus(camRotation);
					}
				}
				
				_prevMousePos = curMousePosition;
			}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Clearing the sample on release keeps the next drag from turning by the distance
			// between the two drags.
			_prevMousePos = Vector2.zero;
		}
	}

	// Rotates camera and model around focus point
	private void RotateCameraAroundFocus(Vector3 rotation)
	{
		if(ViewIsFree())
		{
			// Yaw about the camera's up and pitch about its right, both applied to the model
			// around the focus.
			Previewer.transform.RotateAround(_focusPoint, View.transform.up, -rotation.x);
			Previewer.transform.RotateAround(_focusPoint, -View.transform.right, rotation.y);
		}
		
		// Force camera to always look at this spot
		View.transform.rotation = Quaternion.LookRotation(_focusPoint - View.transform.position, Previewer.transform.up);

		// Clamp Y axis
		float viewAngle = Vector3.Angle(View.transform.up, Previewer.transform.up);
		
		// Past CamYClamp the model is turned back by the excess, with the sign set by whether the
		// camera faces along or against the model's up; CamYClamp 45 and an angle of 50 give a 5
		// degree correction.
		if(viewAngle > CamYClamp)
		{
			float forceRotation;
			float camDotUp = Vector3.Dot(View.transform.forward, Previewer.transform.up);
			if(camDotUp > 0)
			{
				forceRotation = viewAngle - CamYClamp;
			}
			else
			{
				forceRotation = -viewAngle + CamYClamp;
			}
			
			Previewer.transform.RotateAround(_focusPoint, -View.transform.right, forceRotation);
		}
	}

	private void	HandleNewModelDisplayedEvent()
	{
		GameObject go = Previewer.GetPreviewedInstance();
		if(go == null)
		{
			// With no model shown, the previous measurements and view stay as they are.
			return;
		}

		GetTotalBoundsAndPosOf(go, out _modelOriginalPos, out _modelBounds);
		_modelExtents = _modelBounds.extents.magnitude;

		if(Enviroment != null)
		{
			Enviroment.transform.localPosition = Vector3.zero;
			if(EnviromentScales)
			{
				Enviroment.transform.localScale = _shadowStartScale * (_modelExtents / _shadowScaleConst);
			}
		}

		if(_lights != null)
		{
			// Extents 0.6 with _lightConst 0.3 gives a scale of 2, doubling every light's original
			// range and the container's start scale.
			float lightScale = _modelExtents / _lightConst;

			foreach(LightPODO light in _lights)
			{
				light.TheLight.range = light.OriginalRange * lightScale;
			}
			
			LightContainer.transform.localScale = _containerStartScale * lightScale;
		}

		// Controls must be on here, or MoveViewToFocus would return without moving, as when a new
		// model arrives mid-tween.
		_cameraControlsEnabled = true;

		// Move Cam to cur type
		MoveViewToFocus();
	}
	
	public void MoveViewToFocus()
	{
		// While a view tween is running this call is ignored.
		if(_cameraControlsEnabled == false)
		{
			return;
		}

		switch(CurView)
		{
		case ELVEVIOViews.Default:
			// Set Camera position to be right in FRONT of model and at Y == (YExtent / 2).
			MoveCameraToFree();
			break;
		case ELVEVIOViews.ThirdPerson:
			MoveToThirdPerson();
			break;
		case ELVEVIOViews.IsoLeft:
			MoveToIsometric(true);
			break;
		case ELVEVIOViews.IsoRight:
			MoveToIsometric(false);
			break;
		case ELVEVIOViews.ObliqueFront:
			MoveToOblique(true);
			break;
		case ELVEVIOViews.ObliqueRear:
			MoveToOblique(false);
			break;
		}
	}
	
	// Sourced from: http://answers.unity3d.com/questions/86815/can-threat-compute-a-gameobject-bounds-include-its.html
	private void GetTotalBoundsAndPosOf(GameObject theObj, out Vector3 pos, out Bounds bounds)
	{
		Quaternion savedRotation = theObj.transform.rotation;
		// The object is held at identity rotation while renderer bounds are gathered, so the box
		// does not depend on how the user has orbited it; the saved rotation is restored at the
		// end.
		theObj.transform.rotation = Quaternion.identity;

		Renderer[] renderers = theObj.GetComponentsInChildren<Renderer>();
		
		// Starts as a zero-size box at the world origin, so the result contains the origin as well
		// as every child renderer; with no renderers it stays that empty box.
		Bounds retVal = new Bounds();
		Vector3 theCenter = Vector3.zero;
		foreach (Renderer r in renderers) 
		{
			retVal.Encapsulate(r.bounds);
		}

		// The returned position keeps only the box centre's height; X and Z stay zero.
		theCenter += new Vector3(0.0f, retVal.center.y, 0.0f);
		
		bounds = retVal;
		pos = theCenter;

		theObj.transform.rotation = savedRotation;
	}

	// MoveTo Methods
	// An operation done on all the different MoveTo methods should be performed here to prevent redundancy and/or
	// modular-breaking.
	// This also facilitates readability.
	private void PreMoveReset()
	{
		// Isometric and oblique views leave orthographic mode on; each move starts again from
		// perspective.
		View.orthographic = false;

		// Stopping both objects' tweens keeps a previous transition from still driving the camera
		// or model.
		iTween.Stop(View.gameObject);
		iTween.Stop(Previewer.gameObject);


		// Allow Camera movement
		_cameraControlsEnabled = true;
	}
	
	public void MoveCameraToFree()
	{
		PreMoveReset();
		// Controls stay off until CameraMoveComplete fires at the end of the camera tween.
		_cameraControlsEnabled = false;

		GameObject go = Previewer.GetPreviewedInstance();
		if(go == null)
		{
			return;
		}
		
		Quaternion previewerOrigRotation = Previewer.transform.rotation;
		// The target is found with the model at zero rotation and the camera moved for the
		// calculation; both are restored before tweening, so the tweens start from the current
		// pose.
		Previewer.transform.eulerAngles = Vector3.zero;
		
		// Save current detta of camera
		Quaternion origRotation = View.transform.rotation;
		Vector3 origPos = View.transform.position;

		// Calculate camera
		View.transform.position = _modelOriginalPos;
		View.transform.LookAt(_modelOriginalPos);
		Vector3 camPoint = _modelOriginalPos;
		// With extents 1.46 the camera target lands at z = 1.3 * 1.46 / 0.73 = 2.6, level with the
		// model centre.
		camPoint.z = _cameraDistConst * (_modelExtents / _extentsDistConst);
		View.transform.position = camPoint;

		camPoint = View.transform.position;
		
		View.transform.LookAt(_modelOriginalPos);
		Quaternion finalRotation = View.transform.rotation;
		
		_focusPoint = _modelOriginalPos;

		// Undo changes made to camera
		View.transform.rotation = origRotation;
		View.transform.position = origPos;
		
		Previewer.transform.rotation = previewerOrigRotation;

		// Set Cur View
		CurView = ELVEVIOViews.Default;

		// Now that we have our data, perform the iTween
		Hashtable cameraMoveArgs = new Hashtable();
		cameraMoveArgs.Add("position",		camPoint);
		cameraMoveArgs.Add("time",			CameraAdjustTime);
		cameraMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		cameraMoveArgs.Add("oncomplete",	"CameraMoveComplete");
		cameraMoveArgs.Add("oncompletetarget", gameObject);
		iTween.MoveTo(View.gameObject, cameraMoveArgs);

		Hashtable cameraRotateArgs = new Hashtable();
		cameraRotateArgs.Add("rotation",	finalRotation.eulerAngles + new Vector3(0.0f, 0.0f, 0.1f/*yes yes, I know*/));
		cameraRotateArgs.Add("time",		CameraAdjustTime);
		cameraRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(View.gameObject, cameraRotateArgs);

		Hashtable modelRotateArgs = new Hashtable();
		modelRotateArgs.Add("rotation",	 Vector3.zero + new Vector3(0.0f, 0.0f, 0.1f/*yes yes, I know*/));
		modelRotateArgs.Add("time",			CameraAdjustTime);
		modelRotateArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		iTween.RotateTo(Previewer.gameObject, modelRotateArgs);
		
		Hashtable modelMoveArgs = new Hashtable();
		modelMoveArgs.Add("position",		Vector3.zero);
		modelMoveArgs.Add("time",			CameraAdjustTime + 0.1f);
		modelMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		iTween.MoveTo(Previewer.gameObject, modelMoveArgs);
	}
	
	public void	MoveToThirdPerson()
	{
		PreMoveReset();
		_cameraControlsEnabled = false;
		
		Vector3 camPoint = Vector3.zero;
		// With extents 0.73 the camera lands at x -0.2, y about 0.58 and z about 1.73, then turns
		// 180 degrees about Y like the model.
		camPoint.x -= _modelExtents / _extentsDistConst * 0.2f;
		camPoint.z = _cameraDistConst * (_modelExtents / _extentsDistConst) / 0.75f;
		camPoint.y = _modelExtents * 0.8f;
		
		// The focus sits straight ahead of the camera target on the z = 0 plane.
		_focusPoint = Vector3.zero + new Vector3(camPoint.x, camPoint.y, 0.0f);

		// Set Cur View
		CurView = ELVEVIOViews.ThirdPerson;

		// Now that we have our data, perform the iTween
		Hashtable cameraMoveArgs = new Hashtable();
		cameraMoveArgs.Add("position",		camPoint);
		cameraMoveArgs.Add("time",			CameraAdjustTime);
		cameraMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		cameraMoveArgs.Add("oncomplete",	"CameraMoveComplete");
		cameraMoveArgs.Add("oncompletetarget", gameObject);
		iTween.MoveTo(View.gameObject, cameraMoveArgs);

		Hashtable cameraRotateArgs = new Hashtable();
		cameraRotateArgs.Add("rotation",	new Vector3(0.0f, 180.0f, 0.0f));
		cameraRotateArgs.Add("time",		CameraAdjustTime);
		cameraRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(View.gameObject, cameraRotateArgs);
		
		Hashtable modelRotateArgs = new Hashtable();
		modelRotateArgs.Add("rotation",	new Vector3(0.0f, 180.0f, 0.0f));
		modelRotateArgs.Add("time",		CameraAdjustTime);
		modelRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(Previewer.gameObject, modelRotateArgs);
		
		Hashtable modelMoveArgs = new Hashtable();
		modelMoveArgs.Add("position",		Vector3.zero);
		modelMoveArgs.Add("time",			CameraAdjustTime);
		modelMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		iTween.MoveTo(Previewer.gameObject, modelMoveArgs);
	}
	
	public void MoveToIsometric(bool left)
	{
		PreMoveReset();
		_cameraControlsEnabled = false;
		
		Vector3 camPoint = Vector3.zero;
		// For extents e the camera goes to (5e, 5e, 5e), and the right-hand view mirrors X; it
		// looks down at the focus half an extent above the origin.
		camPoint.z = camPoint.y = camPoint.x = _modelExtents * 5.0f;
		
		if(left)
		{
			CurView = ELVEVIOViews.IsoLeft;
		}
		else
		{
			camPoint.x *= -1.0f;
			CurView = ELVEVIOViews.IsoRight;
		}
		_focusPoint = Vector3.zero + new Vector3(0.0f, _modelExtents / 2.0f, 0.0f);
		
		Quaternion finalRotation = Quaternion.LookRotation(_focusPoint - camPoint, Vector3.up);

		// Now that we have our data, perform the iTween
		Hashtable cameraMoveArgs = new Hashtable();
		cameraMoveArgs.Add("position",		camPoint);
		cameraMoveArgs.Add("time",			CameraAdjustTime);
		cameraMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		cameraMoveArgs.Add("oncomplete",	"CameraMoveComplete");
		cameraMoveArgs.Add("oncompletetarget", gameObject);
		iTween.MoveTo(View.gameObject, cameraMoveArgs);

		Hashtable cameraRotateArgs = new Hashtable();
		cameraRotateArgs.Add("rotation",	finalRotation.eulerAngles);
		cameraRotateArgs.Add("time",		CameraAdjustTime);
		cameraRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(View.gameObject, cameraRotateArgs);
		
		Hashtable modelRotateArgs = new Hashtable();
		modelRotateArgs.Add("rotation",	Vector3.zero);
		modelRotateArgs.Add("time",		CameraAdjustTime);
		modelRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(Previewer.gameObject, modelRotateArgs);
		
		Hashtable modelMoveArgs = new Hashtable();
		modelMoveArgs.Add("position",		Vector3.zero);
		modelMoveArgs.Add("time",			CameraAdjustTime);
		modelMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		iTween.MoveTo(Previewer.gameObject, modelMoveArgs);

		// Make orthographic
		View.orthographic = true;
		// Orthographic mode stays on until the next PreMoveReset.
		View.orthographicSize = 0.18f * (_modelExtents / _orthConst);
	}

	public void MoveToOblique(bool frontal)
	{
		PreMoveReset();
		_cameraControlsEnabled = false;
		
		Vector3 camPoint = Vector3.zero;
		// Distance is 2.5 times the free-view distance, with the camera five extents high; the
		// rear view flips Z to the model's other side.
		camPoint.z = _cameraDistConst * (_modelExtents / _extentsDistConst) * 2.5f;
		camPoint.y = _modelExtents * 5.0f;
		
		if(frontal)
		{
			CurView = ELVEVIOViews.ObliqueFront;
		}
		else
		{
			camPoint.z *= -1.0f;
			CurView = ELVEVIOViews.ObliqueRear;
		}
		_focusPoint = Vector3.zero + new Vector3(0.0f, _modelExtents / 2.0f, 0.0f);
		
		Quaternion finalRotation = Quaternion.LookRotation(_focusPoint - camPoint, Vector3.up);

		// Now that we have our data, perform the iTween
		Hashtable cameraMoveArgs = new Hashtable();
		cameraMoveArgs.Add("position",		camPoint);
		cameraMoveArgs.Add("time",			CameraAdjustTime);
		cameraMoveArgs.Add("easetype",		iTween.EaseType.easeInOutSine);
		cameraMoveArgs.Add("oncomplete",	"CameraMoveComplete");
		cameraMoveArgs.Add("oncompletetarget", gameObject);
		iTween.MoveTo(View.gameObject, cameraMoveArgs);
		
		Hashtable cameraRotateArgs = new Hashtable();
		cameraRotateArgs.Add("rotation",	finalRotation.eulerAngles);
		cameraRotateArgs.Add("time",		CameraAdjustTime);
		cameraRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		iTween.RotateTo(View.gameObject, cameraRotateArgs);
		
		Hashtable modelRotateArgs = new Hashtable();
		modelRotateArgs.Add("rotation",	Vector3.zero);
		modelRotateArgs.Add("time",		CameraAdjustTime);
		modelRotateArgs.Add("easetype",	iTween.EaseType.easeInOutSine);
		modelRotateArgs.Add("name",		"rotation");
		iTween.RotateTo(Previewer.gameObject, modelRotateArgs);
		
		Hashtable modelMoveArgs = new Hashtable();
		modelMoveArgs.Add("position",	 Vector3.zero);
		modelMoveArgs.Add("time",		 CameraAdjustTime);
		modelMoveArgs.Add("easetype",	 iTween.EaseType.easeInOutSine);
		modelMoveArgs.Add("name",		"position");
		iTween.MoveTo(Previewer.gameObject, modelMoveArgs);
		
		// Make orthographic
		View.orthographic = true;
		View.orthographicSize = 0.18f * (_modelExtents / _orthConst);
	}

	/// <summary>
	/// Target of the camera tweens' oncomplete callback, which iTween reaches on this object by
	/// name; renaming the method breaks that link.
	/// </summary>
	private void CameraMoveComplete()
	{
		// Allow Camera Movement
		_cameraControlsEnabled = true;
	}

	/// <summary>
	/// Coroutine, started by the caller; AwaitingSS stays set while it runs.
	/// </summary>
	public IEnumerator TakeScreenshot()
	{
		AwaitingSS = true;

		if(ShutterSound != null)
		{
			AudioSource.PlayClipAtPoint(ShutterSound, Vector3.zero);
		}

		// Reading pixels waits for the end of the frame, when the frame has finished rendering.
		yield return new WaitForEndOfFrame();

		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false); 
		texture.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		yield return 0;

		// The capture becomes PNG bytes and then Base64 text for the page call; the texture is
		// destroyed once encoded.
		string data = Convert.ToBase64String(texture.EncodeToPNG());
		Destroy(texture);
		string fileName = "";

		// The name is the model alias, plus an underscore and the animation name when one is
		// selected, then .png: alias Robot with animation Walk gives Robot_Walk.png, and no model
		// gives EmptyScene.png.
		int curModel= Previewer.GetPreviewedIndex();
		if(curModel != -1)
		{
			fileName = Previewer.ModelAliases[curModel];
			
			int curState = Previewer.GetPreviewedAnimIndex();
			if(curState != -1)
			{
				fileName += "_" + Previewer.GetAvailableLegacyAnimNames()[curState];
			}
		}
		else
		{
			fileName = "EmptyScene";
		}

		fileName += ".png";
		
		// Hands the data and name to a script function on the hosting web page.
		Application.ExternalCall("Download.save", data, fileName);
		AwaitingSS = false;
	}
}
