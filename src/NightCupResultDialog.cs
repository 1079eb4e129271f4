using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result screen of one night cup: the cup's name and rank badge, then each click shows the next
/// line (praise text, then each award) and the last click invokes the callback with 0.
/// </summary>
public class NightCupResultDialog : MonoBehaviour {

	public delegate void Callback(int _result);

	public Label labelCupName;
	public CupResultRankImage rankImage;
	public Label labelText;
	public LabelButton button;

	private Callback callback = null;
	private List<string> sentences = new List<string>();
	private int sentenceIndex = 0;
	private bool isShowResult = false;

	/// <summary>
	/// _schedule_id is the night cup schedule's id. A night cup has a single phase, so there is no
	/// next-phase notice and the running cup's number is only logged.
	/// </summary>
	public void StartCupResult( int _schedule_id, int _phase_id, int _rank, int _now_cup_number, Callback _callback ) {
		DebugTool.Log( "NightCupResult schedule=" + _schedule_id + " rank=" + _rank + " now=" + _now_cup_number );
		// A second call while a result is showing is ignored, so the first callback is kept.
		if( isShowResult ) {
			return;
		}
		isShowResult = true;
		callback = _callback;
		sentences.Clear();
		sentenceIndex = 0;

		NightCupScheduleData sData = NightCupScheduleDataManager.Get( _schedule_id );
		string cupName = (sData != null) ? sData.GetCupName(false) : string.Empty;
		labelCupName.Text = cupName;
		rankImage.SetImage( _rank, 1f );

		foreach( NightCupPraiseTextsData praise in NightCupPraiseTextsDataManager.AllData ) {
			if( praise.phase_id == _phase_id && praise.min_rank <= _rank && _rank <= praise.max_rank ) {
				sentences.Add( praise.text.Replace( "$cup_name", cupName ).Replace( "$rank_number", _rank.ToString() ) );
				break;
			}
		}
		if( sData != null && _rank > 0 ) {
			foreach( NightCupAwardData award in NightCupAwardDataManager.GetAwards( sData.id, _rank ) ) {
				string name = GetAwardName( award );
				if( !string.IsNullOrEmpty(name) ) {
					sentences.Add( string.Format( TextDataManager.Change("C_CUP_MESSAGE_GET_PRIZE"), cupName + TextDataManager.Change("C_CUP_LABEL_PRIZE") + " " + name ) );
				}
			}
		}

		GameStateManager.DeactivateChildren( gameObject, true );
		gameObject.SetActiveRecursively( true );
		labelText.Text = string.Empty;
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnClickButton";
	}

	private static string GetAwardName( NightCupAwardData award ) {
		if( award.footballer_id != 0 ) {
			PcFootballerData data = PcFootballerDataManager.Get( award.footballer_id );
			return (data != null) ? data.name : null;
		}
		ItemData item = ItemDataManager.Get( award.item_id );
		return (item != null) ? string.Format( "{0} x{1}", item.name, award.cnt ) : null;
	}

	public void OnClickButton() {
		if( !isShowResult ) {
			return;
		}
		if( sentenceIndex < sentences.Count ) {
			labelText.Text = sentences[sentenceIndex++];
			return;
		}
		isShowResult = false;
		if( callback != null ) {
			callback( 0 );
		}
	}
}
