/*
 * Shows the floor number and a row of toggle nodes, one per monster, joined by arrows. Awake
 * detaches the node and arrow templates, and each Init destroys the old row and builds a new one
 * from copies of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DungeonInfoPanel : MonoBehaviour 
{
	public Text textFloor;
	public GameObject node;
	public GameObject arrow;
	public Transform nodeParent;

	private List<Toggle> nodeList;

	#region UnityCallback
	void Awake()
	{
		node.GetComponent<Toggle> ().isOn = false;
		node.transform.SetParent (null, false);
		arrow.transform.SetParent (null, false);

		nodeList = new List<Toggle> ();
	}
	#endregion

	public void Init(int floorIndex, int totalFloor, int monCount)
	{
		// floorIndex counts from zero, so index 2 of 5 floors shows "Floor: 3 / 5".
		textFloor.text = "Floor: " + (floorIndex + 1) + " / " + totalFloor;
		ClearNodes ();
		InitNodes (monCount);
	}

	public void SetCurrentMon(int index)
	{
		if (index < nodeList.Count)
		{
			nodeList [index].isOn = true;
		}
	}

	private void ClearNodes()
	{
		while (nodeParent.childCount > 0)
		{
			Transform child = nodeParent.GetChild (0);
			// Destroy only takes effect at the end of the frame, so the child is unparented first.
			// That makes childCount drop and lets the loop end.
			child.SetParent (null);
			Destroy (child.gameObject);
		}

		nodeList.Clear ();
	}

	private void InitNodes(int nodeCount)
	{
		// Three nodes give node, arrow, node, arrow, node, because arrows go only between nodes. A
		// count of zero builds nothing, and SetCurrentMon(0) is then ignored.
		while (nodeCount > 0) 
		{
			GameObject nodeObj = Instantiate (node);
			nodeObj.transform.SetParent (nodeParent, false);
			nodeList.Add (nodeObj.GetComponent<Toggle> ());

			nodeCount--;

			if (nodeCount > 0) 
			{
				nodeObj  = Instantiate (arrow);
				nodeObj.transform.SetParent (nodeParent, false);
			}
		}

		SetCurrentMon (0);
	}
}
