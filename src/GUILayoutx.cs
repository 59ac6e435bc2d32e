/*
 * Immediate-mode selection list built on GUILayout: each call reserves one rect per entry, returns
 * the index of an entry pressed with the mouse or else the incoming selection, and paints entries
 * with hover and selected states on Repaint. An optional callback reports double-clicks. Overloads
 * without a style pass "List Item", which the string-to-GUIStyle conversion looks up in the
 * current GUI skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUILayoutx {

  public static int SelectionList(int selected, GUIContent[] list) {
    return SelectionList(selected, list, "List Item", null);
  }

  public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle) {
    return SelectionList(selected, list, elementStyle, null);
  }
  public static int SelectionList(int selected, GUIContent[] list, DoubleClickCallback callback) {
    return SelectionList(selected, list, "List Item", callback);
  }
  /// <summary>
  /// Any mouse press on an entry selects it, including the second press of a double-click. The
  /// callback fires on the mouse release whose clickCount is 2, and used events stop other controls
  /// from handling them.
  /// </summary>
  public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
    for (int i = 0; i < list.Length; ++i) {
      Rect rect = GUILayoutUtility.GetRect(list[i], elementStyle);
      bool mouseOver = rect.Contains(Event.current.mousePosition);
      if (mouseOver && Event.current.type == EventType.MouseDown) {
        selected = i;
        Event.current.Use();
      } else if (mouseOver && callback != null && Event.current.type == EventType.MouseUp && Event.current.clickCount == 2) {
        callback(i);
        Event.current.Use();
      } else if (Event.current.type == EventType.Repaint) {
        elementStyle.Draw(rect, list[i], mouseOver, false, i == selected, false);
      }
    }
    return selected;
  }

  public static int SelectionList(int selected, string[] list) {
    return SelectionList(selected, list, "List Item", null);
  }

  public static int SelectionList(int selected, string[] list, GUIStyle elementStyle) {
    return SelectionList(selected, list, elementStyle, null);
  }
  public static int SelectionList(int selected, string[] list, DoubleClickCallback callback) {
    return SelectionList(selected, list, "List Item", callback);
  }
  public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
    for (int i = 0; i < list.Length; ++i) {
      Rect rect = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
      bool mouseOver = rect.Contains(Event.current.mousePosition);
      // Here only a single press selects. The callback fires on the second press itself, with
      // clickCount 2, after the first press has already selected the entry.
      if (mouseOver && Event.current.type == EventType.MouseDown && Event.current.clickCount == 1) {
        selected = i;
        Event.current.Use();
      } else if (mouseOver && callback != null && Event.current.type == EventType.MouseDown && Event.current.clickCount == 2) {
        callback(i);
        Event.current.Use();
      } else if (Event.current.type == EventType.Repaint) {
        elementStyle.Draw(rect, list[i], mouseOver, false, i == selected, false);
      }
    }
    return selected;
  }

  public delegate void DoubleClickCallback(int index);
}
