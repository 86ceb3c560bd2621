/*
 * On the first app run, if the experiment flag is set, opens the premium popup at start.
 */
using UnityEngine;

public class ExperimentRage : MonoBehaviour
{
	[SerializeField] private PremiumExperimentPopup premiumPopup;

	private void Start()
	{
		if (ExpData.ShowOfferOnStart && DeviceData.TotalAppRunTimes <= 1)
		{
			premiumPopup.Init(null);
			premiumPopup.Display(null);
		}
	}
}
