/*
 * Declares callback delegate types: a generic one-argument callback nested in Delegates, a Sprite
 * callback, an IEnumerator taking an int index, and parameterless or int-grade rating callbacks.
 */
using System.Collections;
using UnityEngine;

public class Delegates {
	public delegate void CallBackWith1Params<T> (T param);
}

//截图完成回调
public delegate void CaptureFinishDel(Sprite sprite);

//移动到终点
public delegate IEnumerator MoveToEnd(int index);

//评分界面关闭回调
public delegate void OnRatingClose();

//评分确认按钮回调
public delegate void OnRatingOkBtnClick(int grade);

//评分界面关闭按钮回调
public delegate void OnRatingPanelCloseClick();
