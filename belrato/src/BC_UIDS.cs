/// <summary>
/// Holds fixed GUID strings as compile-time constants, so each use reads one shared value rather
/// than repeating the literal.
/// </summary>
internal class BC_UIDS
{
	public const string UUID_DEFINE_TypeLib = "FA1E8E27-D28D-40DE-BE41-D07B34EA81E7";
	public const string UUID_DEFINE_BCContractData = "ACEEF99E-6D5D-4F73-9EEF-5AE4DD81E056";
	public const string UUID_DEFINE_BCRTData = "D5FE978C-64F8-403A-B505-A257768DFA30";
	public const string UUID_DEFINE_BELRATOInterface = "115CC942-EFCB-414B-8FED-5A6A13678476";
	public const string UUID_DEFINE_BELRATOEvents = "BB14AD2B-A96B-4F74-A53D-12C9FE3D6688";
	public const string UUID_DEFINE_BC_APIHTEvents = "5AA01E72-0F90-43C1-9AB4-C4F6D1550EFD";
	public const string UUID_DEFINE_BC_APIHTEvents2 = "A057D52B-FB80-4C35-A754-897D2701DE02";
	public const string UUID_DEFINE_BELRATOClass = "AAC9D667-9599-4EFB-B21F-CDF715E097A5";
	/// <summary>
	/// All members are constants, so an instance of this class carries no data.
	/// </summary>
	public BC_UIDS() { }
};
