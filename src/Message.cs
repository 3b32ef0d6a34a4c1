/*
 * Shows short text toasts cloned from a message prefab and keeps at most three. When three exist,
 * the oldest is destroyed before a new one is added. Each new toast takes the previous newest as a
 * child, keeping its local position, so older ones move with the newest. Toasts hang under the
 * "ErrorMsg" object once it is found, and that object is cached in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A first-in, first-out list: Pop takes from the front, and GetLast peeks at the end without
/// removing it. Both return null when the list is empty.
/// </summary>
internal class MessageList
{
	private List<GameObject> ML = new List<GameObject>();

	public MessageList()
	{
		ML.Clear();
	}

	public GameObject Pop()
	{
		GameObject result = null;
		if (ML.Count > 0)
		{
			result = ML[0];
			ML.RemoveAt(0);
		}
		return result;
	}

	public void Push(GameObject o)
	{
		ML.Add(o);
	}

	public GameObject GetLast()
	{
		GameObject result = null;
		if (ML.Count > 0)
		{
			result = ML[ML.Count - 1];
		}
		return result;
	}

	public int GetCount()
	{
		return ML.Count;
	}
}

public class Message : MonoBehaviour
{
	private const string MESSAGEPATH = "Art/UI/Message/Message";

	private static MessageList messageList;

	private static GameObject hintMsg;

	private void Start()
	{
		messageList = new MessageList();
	}

	public static void ShowMessage(string text)
	{
		// Nothing is shown while the UserGride start flag is set.
		if (!UserGride.GetInstance().IsStart)
		{
			// The list is created lazily because this static method can run before any Message
			// Start.
			if (messageList == null)
			{
				messageList = new MessageList();
			}
			// With three toasts queued, the oldest is popped and destroyed. Adding the new one
			// brings the count back to three.
			if (messageList.GetCount() >= 3)
			{
				ResourceLoadManage.GetInstance().DestoryObject(messageList.Pop(), "Art/UI/Message/Message");
			}
			GameObject lastMessage = messageList.GetLast();
			GameObject gameObject = (ResourceLoadManage.GetInstance().CloneResource("Art/UI/Message/Message", Vector3.zero, Quaternion.identity) as GameObject);
			if (lastMessage != null)
			{
				Vector3 localPosition = lastMessage.transform.localPosition;
				lastMessage.transform.parent = gameObject.transform;
				lastMessage.transform.localScale = Vector3.one;
				lastMessage.transform.localPosition = localPosition;
				messageList.Push(gameObject);
			}
			else
			{
				messageList.Push(gameObject);
			}
			gameObject.transform.GetChild(0).GetComponent<UILabel>().text = text;
			// If ErrorMsg is not found, the toast stays unparented and the lookup is tried again
			// on the next call.
			if (hintMsg == null)
			{
				hintMsg = GameObject.Find("ErrorMsg");
				if (hintMsg != null)
				{
					gameObject.transform.parent = hintMsg.transform;
				}
			}
			else
			{
				gameObject.transform.parent = hintMsg.transform;
			}
			Common.ObjectReSet(gameObject);
		}
	}
}
