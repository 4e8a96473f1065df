/*
 * Drives the player's camera rig. Awake sets isVR, and while it is set Update only reads debug
 * keys. q swaps between the gameplay camera and a spawned cinematic camera, w parents or frees
 * that camera, e pauses or resumes time, a switches its culling mask between HUD only and
 * everything, and s toggles forward drift. Without isVR, Update builds a target rotation from the
 * gyro, removes the calibrated yaw, optionally damps the pitch, then eases the rig toward it.
 */
using UnityEngine;
using UnityEngine.VR;
using CurvedUI;

public class cameraOrbit : MonoBehaviour
{
    //Dependant on the angle your phone is facing when you start running, this may vary.
    float initialYAngle = 0f;
    //The rotation that will be applied later
    float appliedGyroYAngle = 0f;
    //Rotation to add when setting calibration.
    float calibrationYAngle = 0f;
    GameObject nextRotation;
    
    //For compensating upwards/downwards look at certain angles
    public bool autoAim;
    
    public GameObject VRcursor;
    
    public bool isVR;
    
    public GameObject canvasObject;
    
    public GameObject cinematicCameraPrefab;
    public Camera gameplayCamera;
    GameObject cinematicCamera;
    public LayerMask everythingMask;
    public LayerMask nothingMask;
    public LayerMask hudOnly;
    bool cullToggle;
    bool cinematicCameraForwardMoveMode;
    
    // Use this for initialization
    public void Start()
    {
        // Replaces any inspector-assigned gameplayCamera with the Camera on the object named
        // PostRender, which must exist.
        GameObject gameplayCameraObject = GameObject.Find("PostRender");
        gameplayCamera = (Camera)gameplayCameraObject.GetComponent("Camera");
    }

    public void SwitchToCinematicMode() {
        cinematicCamera = Instantiate(cinematicCameraPrefab, new Vector3(0,0,0), Quaternion.identity);
        // By default the camera is parented at the rig's origin. In forward mode it stays
        // unparented at world (0,2,-2) and the canvas is lifted to y 200; SwitchToGamePlay sets it
        // back to 2.
        if (!cinematicCameraForwardMoveMode) {
            cinematicCamera.transform.parent = this.transform;
            cinematicCamera.transform.localPosition = new Vector3(0,0,0);
        } else {
            cinematicCamera.transform.localPosition = new Vector3(0,2,-2);
            canvasObject.transform.localPosition = new Vector3(canvasObject.transform.localPosition.x, 200, canvasObject.transform.localPosition.z);
        }
        cinematicCamera.transform.localRotation = Quaternion.identity;
        gameplayCamera.enabled = false;
    }
    
    public void SwitchToGamePlay() {
        Destroy(cinematicCamera);
        gameplayCamera.enabled = true;
        canvasObject.transform.localPosition = new Vector3(canvasObject.transform.localPosition.x, 2, canvasObject.transform.localPosition.z);
    }

    public void Awake()
    {
        Canvas canvasScript = (Canvas)canvasObject.GetComponent("Canvas");
        CurvedUISettings curveUISettingsScript = (CurvedUISettings)canvasObject.GetComponent("CurvedUISettings");
        
       // isVR is forced on here, so ReCalibrate returns at once and Update takes the key branch
       // unless isVR is cleared later.
       isVR = true;
       transform.rotation = Quaternion.identity;
       InputTracking.Recenter();
    }

    public void ReCalibrate()
    {
        if (isVR) {
            return;
        }
        // Stores how far yaw has turned from initialYAngle so ApplyCalibration can remove it. E.g.
        // an applied 30 and initial 0 give 30, and a later yaw of 45 then shows as 15.
        calibrationYAngle = appliedGyroYAngle - initialYAngle; //Offset already caluculated Y angle
        ApplyGyroRotation();
        ApplyCalibration();
        transform.rotation = nextRotation.transform.rotation;
    }

    public void Update()
    {
        if (isVR) {
            //move cinematic camera forwards
            if (cinematicCameraForwardMoveMode) {
                if (cinematicCamera != null) {
                    // Moves along the parent's z at 0.2 units per second, or along world z when
                    // unparented; pausing with e stops it, since deltaTime is then 0.
                    cinematicCamera.transform.localPosition = cinematicCamera.transform.localPosition + Vector3.forward * Time.deltaTime * .2f;
                }
            }
            if (Input.GetKeyDown("q")) {
                if (!gameplayCamera.enabled) {
                    SwitchToGamePlay();
                } else {
                    SwitchToCinematicMode();
                }
            }
            // w and a act on the cinematic camera, so they do nothing until q has made one.
            if (Input.GetKeyDown("w") && cinematicCamera != null) {
                if (cinematicCamera.transform.parent == this.transform) {
                    cinematicCamera.transform.parent = null;
                } else {
                    cinematicCamera.transform.parent = this.transform;
                }
            }
            if (Input.GetKeyDown("e")) {
                
                if (Time.timeScale == 0) {
                    Time.timeScale = 1f;
                } else {
                    Time.timeScale = 0f;
                }
            }
            if (Input.GetKeyDown("a") && cinematicCamera != null) {
                Camera cinematicCamScript = (Camera)cinematicCamera.GetComponent("Camera");
                cullToggle = !cullToggle;
                if (cullToggle) {
                    cinematicCamScript.cullingMask = hudOnly;
                } else {
                    cinematicCamScript.cullingMask = everythingMask;
                }
            }
            if (Input.GetKeyDown("s")) { //change directional mode
                if (cinematicCameraForwardMoveMode) {
                    cinematicCameraForwardMoveMode = false;
                } else {
                    cinematicCameraForwardMoveMode = true;
                }
            }
            return;
        }
        ApplyGyroRotation();
        ApplyCalibration();

        SlerpRotation();
    }

    public void ApplyCalibration()
    {
        nextRotation.transform.Rotate(0f, -calibrationYAngle, 0f, Space.World); //Rotates y angle back however much it deviated when calibrationYAngle was saved.
        if (autoAim) {
            // Compresses pitch 10 to 70 into 10 to 20, e.g. 40 becomes 15, and spreads pitch 70 to
            // 90 into 20 to 90, e.g. 80 becomes 55. A result of the first mapping is at most 20,
            // so the second test cannot also apply.
            if (nextRotation.transform.eulerAngles.x > 10 && nextRotation.transform.eulerAngles.x <= 70) {
                float newX = 10 + (nextRotation.transform.eulerAngles.x - 10)/60*10;
                Vector3 newEuler = nextRotation.transform.eulerAngles;
                newEuler.x = newX;
                nextRotation.transform.eulerAngles = newEuler;
            }
            if (nextRotation.transform.eulerAngles.x > 70 && nextRotation.transform.eulerAngles.x <= 90) {
                float newX = 20 + (nextRotation.transform.eulerAngles.x - 70) / 20 * 70;
                
                Vector3 newEuler = nextRotation.transform.eulerAngles;
                newEuler.x = newX;
                nextRotation.transform.eulerAngles = newEuler;
            }
        }
    }

    public void ApplyGyroRotation()
    {
        nextRotation.transform.rotation = Input.gyro.attitude;
        nextRotation.transform.Rotate(0f, 0f, 180f, Space.Self); // Swap "handedness" of quaternion from gyro.
        nextRotation.transform.Rotate(90f, 180f, 0f, Space.World); // Rotate to make sense as a camera pointing out the back of your device.

        // Saved for ReCalibrate to compare against initialYAngle.
        appliedGyroYAngle = nextRotation.transform.eulerAngles.y;
    }

    public void SlerpRotation()
    {
        // Closes 20% of the remaining angle each frame, e.g. a 10 degree gap becomes 8 and then
        // 6.4, so the easing speed depends on frame rate.
        transform.rotation = Quaternion.Slerp(transform.rotation, nextRotation.transform.rotation, 0.2f);
    }
}
