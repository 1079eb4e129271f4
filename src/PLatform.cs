/// <summary>
/// SDK platform codes, compared with ZalrarelCore.isChannelSDK by the channel wrappers.
/// </summary>
public enum PLatform
{
	Zalvevex_UC = Zalrarel.ZalrarelChannelDefine.CHANNEL_6_UCGAME,
}
