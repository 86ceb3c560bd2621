using UnityEngine;
using UnityEngine.UI;

public class ButtonStateController : MonoBehaviour
{
    [SerializeField] private Button button;

    public bool Interactable
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }
}
