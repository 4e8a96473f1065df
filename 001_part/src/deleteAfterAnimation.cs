using UnityEngine;

[System.Serializable]
public class deleteAfterAnimation : MonoBehaviour {

public float delay;
public void Start () {
	//Wait for anim to finish, destroy
	Destroy(gameObject, (GetComponent(typeof(Animator)) as Animator).GetCurrentAnimatorStateInfo(0).length + delay);
}

public void Update () {

}
}
