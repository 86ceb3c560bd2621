using UnityEngine;
using UnityEngine.UI;

public class ButtonStateController : MonoBehaviour
{
    [SerializeField] private Button button;

    private Button Button
    {
        get
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    public bool Interactable
    {
        get { return Button.interactable; }
        set { Button.interactable = value; }
    }
}
