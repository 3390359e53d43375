using System;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// サブマネージャーとの電文の定数(Defines.cs の PBC_* 構造体の nCmdId、nVersion)
	/// </summary>
	public class ComTeleGraph
	{
		/// <summary>ユーザー情報更新(PBC_UPTUSERINFO)</summary>
		public const uint PBC_CMDID_UPTUSERINFO = 0x0201;
		/// <summary>印刷枚数リセット(PBC_UPTPRINTED)</summary>
		public const uint PBC_CMDID_UPTPRINTED = 0x0202;
		/// <summary>PBC_UPTUSERINFO の応答(PBC_RETURNINFO)</summary>
		public const uint PBC_RCMDID_UPTUSERINFO = 0x8201;
		/// <summary>PBC_UPTPRINTED の応答(PBC_RETURNINFO)</summary>
		public const uint PBC_RCMDID_UPTPRINTED = 0x8202;
		/// <summary>エラー応答(PBC_RETURNINFO)</summary>
		public const uint PBC_RCMDID_RERRINFO = 0x8000;
		/// <summary>構造体のバージョン</summary>
		public const uint PBC_STRUCT_VER = 0x0300;
	}
}
