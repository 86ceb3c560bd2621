using System;
using UnityEngine;

public class AdAdapterInputBlocker : MonoBehaviour {
	[SerializeField] private GameObject loadingAdText;

	private DateTime initTime;
	
	private const int TEXT_DISABLE_TIME = 3;

	private void Awake() {
		initTime = DateTime.Now;
	}

	private void OnApplicationFocus(bool focus) {
		if (!focus) {
			loadingAdText.SetActive(false);
		}
	}

	private void Update() {
		if ((DateTime.Now - initTime).TotalSeconds > TEXT_DISABLE_TIME) {
			loadingAdText.SetActive(false);
		}
	}
}
