/*
 * Refills the cells of the LoopScrollRect on the same object at Start; RequireComponent ensures
 * one exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LoopScrollRect))]
[DisallowMultipleComponent]
public class InitOnStart : MonoBehaviour
{
	void Start()
	{
		LoopScrollRect LoopScroll = GetComponent<LoopScrollRect>();
		LoopScroll.RefillCells();
	}
}
