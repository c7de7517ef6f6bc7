/*
 * Keypad that collects digits into a buffer mirrored on display and compares the buffer with Code
 * when Enter is called.
 */
using UnityEngine;
using TMPro;

public class KeypadObject : MonoBehaviour
{
  public TextMeshProUGUI display;

  public string Code;

  int length = 0;
  string buffer = string.Empty;
  /// <summary>
  /// The setter updates the display text every time the buffer changes.
  /// </summary>
  string Buffer
  {
    get => buffer; set { buffer = value; display.text = value; }
  }

  private void Start()
  {
    length = Code.Length;
  }

  public void OnNumberClick(int number)
  {
    // Input stops once the buffer reaches the code's length; for example, Code 1234 accepts four
    // digits.
    if (Buffer.Length < Code.Length)
      Buffer += number.ToString();
  }

  public void Enter()
  {
    // The result message replaces the buffer text; Reset clears it for a fresh entry.
    if (Buffer == Code)
    {
      Debug.Log("Correct!");
      Buffer = "YEES!";
    }
    else
    {
      Debug.Log("Incorrect!");
      Buffer = "NOPE!";
    }
  }

  public void Reset()
  {
    Buffer = string.Empty;
  }
}
