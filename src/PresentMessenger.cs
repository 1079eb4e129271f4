using System.Collections.Generic;
using Network;

/// <summary>
/// Requests for presents: the list of gifts the player holds, fetched page by page, and sending one
/// of the player's footballers to another club.
/// </summary>
public class PresentMessenger
{
	public delegate void OnGetGiftsCallback(Dictionary<int, MessageGetGifts.ItemGift> itemGifts);
	public delegate void OnFailedCallback();
	public delegate void OnSendGiftCallback(UserData myData);

	private OnFailedCallback mDefaultOnFailed;

	private Dictionary<int, MessageGetGifts.ItemGift> mItemGifts;
	private int mCountPerRequest;
	private OnGetGiftsCallback mOnGetGifts;
	private OnFailedCallback mOnFailed;

	/// <summary>defaultOnFailed is called for a failed request whose caller gave no handler.</summary>
	public PresentMessenger(OnFailedCallback defaultOnFailed)
	{
		mDefaultOnFailed = defaultOnFailed;
	}

	/// <summary>
	/// Fetches every gift, countPerRequest at a time, and hands them over keyed 0, 1, 2... in the
	/// server's order. A page shorter than countPerRequest is the last one. A failed page calls
	/// onFailed (or the default handler) and drops what was fetched.
	/// </summary>
	public void sendGetGifts(int countPerRequest, OnGetGiftsCallback onGetGifts, OnFailedCallback onFailed)
	{
		mItemGifts = new Dictionary<int, MessageGetGifts.ItemGift>();
		mCountPerRequest = countPerRequest;
		mOnGetGifts = onGetGifts;
		mOnFailed = (onFailed != null) ? onFailed : mDefaultOnFailed;
		new MessageGetGifts(callbackGetGifts, countPerRequest, 0).Send();
	}

	private bool callbackGetGifts(Message message)
	{
		MessageGetGifts m = (MessageGetGifts)message;
		if (!m.IsSuccess || m.ItemGifts == null)
		{
			mItemGifts = null;
			if (mOnFailed != null)
			{
				mOnFailed();
			}
			return false;
		}
		foreach (MessageGetGifts.ItemGift gift in m.ItemGifts.Values)
		{
			mItemGifts.Add(mItemGifts.Count, gift);
		}
		if (mCountPerRequest > 0 && m.ItemGifts.Count >= mCountPerRequest)
		{
			new MessageGetGifts(callbackGetGifts, mCountPerRequest, m.ItemOffset + m.ItemGifts.Count).Send();
			return true;
		}
		if (mOnGetGifts != null)
		{
			mOnGetGifts(mItemGifts);
		}
		return true;
	}

	/// <summary>Sends the footballer; onSent gets the sender's new user data, null on failure.</summary>
	public void sendGift(int toUserId, long ownedFootballerId, OnSendGiftCallback onSent)
	{
		new MessageSendGift(delegate(Message message) {
			MessageSendGift m = (MessageSendGift)message;
			if (onSent != null)
			{
				onSent(m.IsSuccess ? m.MyData : null);
			}
			return m.IsSuccess;
		}, toUserId, ownedFootballerId).Send();
	}
}
