// Stand-in for the Unity engine's UI, as far as src/ and its host call them.
using System;

namespace UnityEngine.UI;

public class Image : Component
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class Text : Component
{
    public string text = "";
    public int fontSize;
}

public class Button : Component
{
    public bool interactable = true;
    public readonly ButtonClickedEvent onClick = new();

    public class ButtonClickedEvent
    {
        Action listeners;

        public void AddListener(Action call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}
