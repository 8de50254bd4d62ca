/*
 * Shrinks an InputField's character limit as non-alphanumeric characters are typed, so each such
 * character costs two units of the LimitSize budget. LimitSize falls back to 12 when it is unset
 * or not positive. For example, with LimitSize 12 and three other characters in the text,
 * characterLimit becomes 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitByteInputField : MonoBehaviour 
{
	public const int LIMIT_SIZE = 12;

	public int LimitSize;

	private InputField _InputField;

	void Awake()
	{
	    if (LimitSize <= 0)
		{
			LimitSize = LIMIT_SIZE;
		}
	    _InputField = GetComponent<InputField>();
	    _InputField.onValueChanged.AddListener((string text) =>
	    {
            int textSize = 0;
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                if('a' <= c && c <= 'z')
                {
                    continue;
                }
                else if('A' <= c && c <= 'Z')
                {
                    continue;
                }
                else if('0' <= c && c <= '9')
                {
                    continue;
                }
                ++textSize;
            }

            _InputField.characterLimit = LimitSize - textSize;
        });

	}

}
