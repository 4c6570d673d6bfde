/*
 * Reveals the assigned text on the sibling Text component a few characters per frame, at one
 * character per interval seconds. Color tags are kept whole, so the partly shown text always has
 * balanced markup. Setting Text stops any running reveal and starts a new one. ForceFinish stops
 * it and shows the full text at once. Both paths end by invoking Finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.UguiExtensions.Localization
{
  [RequireComponent(typeof(Text))]
  public class TextRevealer : ALocalizableComponent
  {
    public float interval = 0.5f;

    private Text _textComponent;
    private Text textComponent {
      get {
        if (!_textComponent) {
          _textComponent = GetComponent<Text>();
        }
        return _textComponent;
      }
    }
    
    private string _text;
    public override string Text {
      get { return _text; }
      set {
        StopAllCoroutines();
        _text = value;
        StartCoroutine(UpdateRoutine());
      }
    }

    public Action Finished;

    public void ForceFinish() {
      StopAllCoroutines();
      textComponent.text = _text;

      if (Finished != null) {
        Finished();
      }
    }

    private readonly Regex rexColorTag = new Regex(@"<color\W?=\W?[^>]*>");
    private readonly Regex rexCloseColorTag = new Regex(@"</color>");

    private IEnumerator UpdateRoutine() {
      int index = 0;
      textComponent.text = string.Empty;
      string buffer = string.Empty;
      string closingTag = string.Empty;

      float lastTimestamp = 0;
      float time = 0;

      // The first character appears only after the current frame has finished rendering.
      yield return new WaitForEndOfFrame();
      while (index < this._text.Length) {
        int signs = 1;
        if (index > 0) {
          time += Time.time - lastTimestamp;
          // Elapsed time builds up across frames and whole intervals are spent as characters, with
          // the remainder carried over. With interval 0.5 and 1.2 seconds elapsed, signs is 2 and
          // 0.2 seconds carry over. The first pass always reveals one character.
          signs = (int)(time / interval);
          time -= signs * interval;
        }
        lastTimestamp = Time.time;
        for (int i = 0; i < signs && index < this._text.Length; ++i) {
          Match match;
          if (_text[index] ==  '<' ) {
            match = rexColorTag.Match(_text, index);
            // Match(text, index) may find a tag further along, so the match counts only if it
            // starts at index. A whole tag then counts as one revealed sign.
            if (match.Success && match.Index == index) {
              buffer += match.Value;
              index += match.Value.Length;
              // While a color tag is open, closingTag is appended to the shown text so the partial
              // markup stays closed.
              closingTag = "</color>";
            } else {
              match = rexCloseColorTag.Match(_text, index);
              if (match.Success && match.Index == index) {
                buffer += match.Value;
                index += match.Value.Length;
                closingTag = string.Empty;
              } else {
                // A '<' that starts neither tag is revealed as a plain character.
                buffer += _text[index++];
              }
            }
          } else {
            buffer += _text[index++];
          }
        }
        textComponent.text = buffer + closingTag;
        yield return null;
      }
      
      if (Finished != null) {
        Finished();
      }
    }
  }
}
