/*
 * Numeric codes for report rules and statistics, kept as constants and enums in several classes.
 * The target codes agree across RuleDefine, EventDefine.OBJECT_TYPE and
 * PagesRealDateReportRule.ObjectType: group 2, sub-manager 4, printer 6 and user 8.
 */
namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// レポートルールの定数（対象はReportManagerで2倍された値）
	/// </summary>
	public class RuleDefine
	{
		public const int RULE_TARGET_GROUP		= 2;	// グループ
		public const int RULE_TARGET_SUBMANAGER	= 4;	// サブマネージャー
		public const int RULE_TARGET_PRINTER	= 6;	// プリンタ
		public const int RULE_TARGET_USER		= 8;	// ユーザー

		public const int RULE_TYPE_BEYONDPAGES_COLOR	= 6;	// 上限超過者リスト(カラー)
		public const int RULE_TYPE_BEYONDPAGES_MONO		= 7;	// 上限超過者リスト(モノクロ)
	}

	/// <summary>
	/// 統計対象と統計単位
	/// </summary>
	public class EventDefine
	{
		public enum OBJECT_TYPE
		{
			GROUP		= 2,
			SUBMANAGER	= 4,
			PRINTER		= 6,
			USER		= 8
		}

		public enum STATISTIC_TYPE
		{
			DAY		= 1,
			WEEK	= 2,
			MONTH	= 3
		}
	}

	/// <summary>
	/// 削減実績(日・週・月分布)のルール
	/// </summary>
	public class PagesRealDateReportRule
	{
		public enum RuleType
		{
			/// <summary>
			/// The day, week and month rule types 9 to 11 do not overlap the beyond-pages list
			/// types 6 and 7.
			/// </summary>
			Day		= 9,
			Week	= 10,
			Month	= 11
		}

		public enum ObjectType
		{
			Group		= 2,
			SubManager	= 4,
			Printer		= 6,
			User		= 8
		}
	}

	/// <summary>
	/// T_ReportRuleに保存する値
	/// </summary>
	public class RuleStatus
	{
		public enum RuleStyle
		{
			/// <summary>
			/// These take the same values as RULE_TYPE_BEYONDPAGES_COLOR and
			/// RULE_TYPE_BEYONDPAGES_MONO.
			/// </summary>
			RULE_STYLE_PUB	= 6,	// 上限超過者リスト(カラー)
			RULE_STYLE_PBW	= 7		// 上限超過者リスト(モノクロ)
		}

		public enum RuleTerm
		{
			RULE_TERM_PER	= 6		// 期間指定
		}

		public enum ObjectType
		{
			/// <summary>
			/// Printer is 3 in this enum, not the 6 used for printers as a target above.
			/// </summary>
			OBJECT_CMPUSE	= 3		// プリンタ
		}
	}
}
