/*
 * Grows a decorative plant at startup. It takes the leaf prefab from the real plant's leaf shape
 * object and spawns a random number of randomly tilted, randomly sized leaves as children. Each
 * leaf scales up from zero.
 */
using UnityEngine;

[System.Serializable]
public class cheapPlantScript : MonoBehaviour
{
	public GameObject realPlant;

	private GameObject leafPrefab;
	private GameObject flowerPrefab;
	public Vector2 leafCount;
	public Vector2 leafScale;
	public Vector3 plantScale;

	public GameObject leafShapeObject;
	public GameObject flowerShapeObject;

	public void Start()
	{
		leafShapeObject = ((plantScript)realPlant.GetComponent(typeof(plantScript))).leafShapeObject;
		flowerShapeObject = ((plantScript)realPlant.GetComponent(typeof(plantScript))).flowerShapeObject;

		leafPrefab = ((modItem)leafShapeObject.GetComponent(typeof(modItem))).leafObject;
		flowerPrefab = ((modItem)flowerShapeObject.GetComponent(typeof(modItem))).leafObject;

		// leafNum is a float, so the loop runs for each i below it. For example, 3.4 yields four
		// leaves.
		float leafNum = Random.Range(leafCount.x,leafCount.y);

		for (int i = 0; i < leafNum; i++)
		{
			GameObject newLeaf = Object.Instantiate(leafPrefab, new Vector3(0,0,0), Quaternion.identity);
			// Leaves are spawned at the origin and then shifted, which places them at this
			// object's position.
			newLeaf.transform.position = newLeaf.transform.position + this.transform.position;
			// The integer Random.Range excludes its maximum, so the x and z tilts fall between -80
			// and 79 degrees.
			newLeaf.transform.rotation = Quaternion.Euler(Random.Range(-80,80),Random.Range(0,360),Random.Range(-80,80));
			float scale = Random.Range(leafScale.x,leafScale.y);
			newLeaf.transform.localScale = new Vector3(scale,scale,scale);
			iTween.ScaleFrom(newLeaf,iTween.Hash("scale",new Vector3(0,0,0),"time",Random.Range(1.0f,2.0f),"delay",Random.Range(0.0f,2.0f),"islocal",true,"easetype", "easeInOutQuad"));
			// Parenting after placement keeps the world position and scale already set.
			newLeaf.transform.parent = this.transform;
		}

	}

	public void Update()
	{

	}
}
