using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Sits on the chapter strip: when a drag ends it centres the nearest chapter card and makes it
/// the current chapter.
/// </summary>
public class ScrollRectCenter : MonoBehaviour, IEndDragHandler
{
	private Tweener m_Move;

	public void OnEndDrag (PointerEventData eventData)
	{
		Transform content = transform.Find ("Viewport").Find ("Content");
		// Card index sits centred at content x = 500 - 375 * index, as in LevelView.ClickChapter.
		int last = ViewBase<LevelView>.Instance.m_ChapterItem.Length - 1;
		int index = Math.Clamp ((int)Math.Round ((500 - content.localPosition.x) / 375), 0, last);
		Stop ();
		m_Move = content.DOLocalMoveX (500 + -375 * index, 0.5f).SetEase (Ease.OutQuad);
		ViewBase<LevelView>.Instance.SetChapterIndex (index);
	}

	// Kills the centring move, so that another move of the content has it alone.
	public void Stop ()
	{
		if (m_Move != null) {
			m_Move.Kill ();
		}
	}
}
