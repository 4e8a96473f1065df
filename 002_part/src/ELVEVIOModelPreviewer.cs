/// <summary>
/// Spawns one of the Models prefabs as a child of this object and plays its legacy animations.
/// PreviewModelAtIndex dismisses the old instance, clones the prefab, snapshots the pose of its
/// direct children, sets any clips to loop without autoplay, then raises NewModelDisplayedEvent.
/// PreviewAnimation and StopPreviewAnimation share _playingClip and restore that snapshot. The clip
/// array and Animation component stay cached until DismissPreviewedModel clears them.
/// </summary>
public class ELVEVIOModelPreviewer : UnityEngine.MonoBehaviour
{
	public delegate void NewModelDisplayedDel();
	public event NewModelDisplayedDel NewModelDisplayedEvent;
	
	[UnityEngine.SerializeField]
	public System.Collections.Generic.List<UnityEngine.GameObject> Models = new System.Collections.Generic.List<UnityEngine.GameObject>();
	[UnityEngine.SerializeField]
	public System.Collections.Generic.List<string> ModelAliases = new System.Collections.Generic.List<string>();
	
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _previewedInstance;
	
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _previewedPrefab;
	
	[UnityEngine.SerializeField]
	private string _playingClip;
	
	[UnityEngine.SerializeField]
	private UnityEngine.AnimationState[] _availableClips;
	
	UnityEngine.Animation _animationComp;
	
	/// <summary>
	/// Maps each direct child transform of the instance to {localPosition, localEulerAngles} as
	/// spawned. StopPreviewAnimation writes these values back.
	/// </summary>
	System.Collections.Hashtable _tPose;

	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void PreviewModelAtIndex(int index)
	{
		if (index >= Models.Count || index < 0) UnityEngine.Debug.LogError("ELVEVIOPreviewer3D: Cannot display index " + index + " because it is out of bounds of Models linked up in system", gameObject);
		
		// Dismissing first also clears the cached Animation component and clips. Without that,
		// GetAnimationComp would keep returning the old instance's component.
		DismissPreviewedModel();
		_previewedPrefab = Models[index];
		if (Models[index] == null) UnityEngine.Debug.LogError("ELVEVIOModelPreviewer: Trying to switch to a model that is null or missing from the project. Check the inspector to see what models are linked up", gameObject);
		
		_previewedInstance = UnityEngine.Object.Instantiate(Models[index], UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
		_previewedInstance.transform.parent = gameObject.transform;
		// After parenting, the clone is placed at this object's origin with the prefab's own local
		// rotation.
		_previewedInstance.transform.localPosition = UnityEngine.Vector3.zero;
		_previewedInstance.transform.localRotation = Models[index].transform.localRotation;
		
		_tPose = new System.Collections.Hashtable();
		// Only direct children are recorded, keyed by their transform, so two children with the same
		// name each keep their own pose.
		foreach (UnityEngine.Transform t in _previewedInstance.transform)
		{
			_tPose.Add(t, new UnityEngine.Vector3[] { t.localPosition, t.localEulerAngles });
		}
		
		UnityEngine.Animation anims = GetAnimationComp();
		if (anims != null)
		{
			// No clip starts by itself; a clip plays only when PreviewAnimation is called.
			anims.playAutomatically = false;
			_availableClips = new UnityEngine.AnimationState[anims.GetClipCount()];

			int count = 0;
			foreach (UnityEngine.AnimationState s in anims)
			{
				_availableClips[count] = s;
				count++;
				
				s.wrapMode = UnityEngine.WrapMode.Loop;
			}
		}
		
		// Listeners run only after the instance, the pose snapshot and the clip list are ready.
		if (NewModelDisplayedEvent != null) NewModelDisplayedEvent();
	}
	
	public void PreviewAnimation(string clipName)
	{
		// Stopping first resets the pose. Speed 1 also resumes a clip that a pause set to speed 0.
		StopPreviewAnimation();
		UnityEngine.Animation anims = GetAnimationComp();
		if (anims != null)
		{
			_playingClip = clipName;
			anims.Play(clipName);
			anims[clipName].speed = 1.0f;
		}
	}
	
	public void StopPreviewAnimation()
	{
		UnityEngine.Animation anims = GetAnimationComp();
		
		if (anims != null)
		{
			// Rewind returns clips to their start before stopping. The direct children are then
			// set back to the snapshot taken at spawn.
			anims.Rewind();
			anims.Stop(_playingClip);
		}
		
		if (_tPose != null)
		{
			foreach (UnityEngine.Transform t in _previewedInstance.transform)
			{
				if (_tPose.ContainsKey(t))
				{
					UnityEngine.Vector3[] savedPose = (_tPose[t] as UnityEngine.Vector3[]);
					t.localPosition = savedPose[0];
					t.localEulerAngles = savedPose[1];
				}
			}
		}
		
		// Cleared so that GetPreviewedAnimIndex reports -1 until another clip plays.
		_playingClip = "";
	}
	
	public void DismissPreviewedModel(bool editorMode = false)
	{
		if (_previewedInstance != null)
		{
			StopPreviewAnimation();
			// editorMode uses DestroyImmediate because Destroy is deferred and cannot be called
			// outside play mode.
			if (!editorMode) UnityEngine.Object.Destroy(_previewedInstance);
			else UnityEngine.Object.DestroyImmediate(_previewedInstance);
		}

		_availableClips = null;
		_previewedPrefab = null;
		_playingClip = "";
		_animationComp = null;
	}
	
	public bool DoesPreviewedModelSupportLegacy()
	{
		UnityEngine.Animation anims = GetAnimationComp();
		if (anims != null) return true;
		return false;
	}
	
	public UnityEngine.GameObject GetPreviewedInstance()
	{
		return _previewedInstance;
	}
	
	public int GetPreviewedIndex()
	{
		// Returns -1 when nothing is shown. IndexOf also gives -1 if the prefab is no longer in
		// Models.
		if (_previewedPrefab == null) return -1;
		return Models.IndexOf(_previewedPrefab);
	}
	
	public string[] GetAllAvailableModels()
	{
		string[] names = new string[Models.Count];
		
		for (int i = 0; i < Models.Count; i++)
		{
			// ModelAliases is read index-aligned with Models, so it needs at least Models.Count
			// entries.
			names[i] = ModelAliases[i];
		}
		
		return names;
	}
	
	public UnityEngine.AnimationState[] GetAllAvailableLegacyAnimations()
	{
		// Fills the array on first use after a dismissal. It stays null when the instance has no
		// Animation component.
		if (_availableClips == null)
		{
			UnityEngine.Animation anims = GetAnimationComp();
			if (anims != null)
			{
				_availableClips = new UnityEngine.AnimationState[anims.GetClipCount()];

				int count = 0;
				foreach (UnityEngine.AnimationState s in anims)
				{
					_availableClips[count] = s;
					count++;
					
					s.wrapMode = UnityEngine.WrapMode.Loop;
				}
			}
		}
		return _availableClips;
	}
	
	public string[] GetAvailableLegacyAnimNames()
	{
		UnityEngine.AnimationState[] clips = GetAllAvailableLegacyAnimations();
		// Returns an empty array, not null, when there are no clips.
		if (clips == null) return new string[0];
		
		string[] names = new string[clips.Length];
		
		for (int i = 0; i < clips.Length; i++)
		{
			if (clips[i] == null) UnityEngine.Debug.LogError("ELVEVIOModelPreviewer: An animation part of this model is null. Did you change the rig? Try deleting the model from the scene and system before readding", gameObject);
			
			names[i] = clips[i].name;
		}
		return names;
	}
	
	public int GetPreviewedAnimIndex()
	{
		if (_availableClips == null) return -1;
		for (int i = 0; i < _availableClips.Length; i++)
		{
			UnityEngine.AnimationState s = _availableClips[i];
			if (s.name == _playingClip) return i;
		}
		return -1;
	}
	
	public UnityEngine.Animation GetAnimationComp()
	{
		if (_animationComp == null)
		{
			if (_previewedInstance != null)
			{
				// Uses the first Animation found anywhere in the instance hierarchy. A null result
				// is searched again on the next call.
				_animationComp = _previewedInstance.GetComponentInChildren<UnityEngine.Animation>();
			}
			else
			{
				_animationComp = null;
			}
		}
		return _animationComp;
	}
}
