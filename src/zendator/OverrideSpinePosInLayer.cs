/*
 * Moves the assigned MeshRenderer into a chosen sorting layer and sorting order, but only when
 * DoOverride is called.
 */
using UnityEngine;

namespace zendator
{
	public class OverrideSpinePosInLayer : MonoBehaviour
	{
		public MeshRenderer _render;

		[UnityToolbag.SortingLayer]
		public int spriteLayer;
		public int order;




		public void DoOverride()
		{
			_render.sortingLayerID = spriteLayer;
			_render.sortingOrder = order;
		}

		// Update is called once per frame
		void Update ()
		{

		}
	}
}
