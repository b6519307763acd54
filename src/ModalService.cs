using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message panel with a title, such as a purchase's confirmation.
/// </summary>
public class ModalService : MonoBehaviour
{
    public static ModalService instance;

    public GameObject panel;
    public Text titleText;
    public Text messageText;

    void Awake()
    {
        instance = this;
    }

    public void Modal(string title, string message)
    {
        titleText.text = title;
        messageText.text = message;
        panel.SetActive(true);
    }
}
