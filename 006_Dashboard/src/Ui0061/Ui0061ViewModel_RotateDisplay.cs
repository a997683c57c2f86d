/*
 * Maps display orientations to and from the command-line arguments "-r90", "-l90" and "-f180",
 * with any unmatched value falling back to rotate right 90.
 */
using System;

namespace Ui0061
{
	public static class Ui0061ViewModel_RotateDisplay
	{
		public static readonly string RotateDisplayArgumentRight90 = "-r90";
		public static readonly string RotateDisplayArgumentLeft90 = "-l90";
		public static readonly string RotateDisplayArgumentFlipped180 = "-f180";

		// 入力 : 文字列として変換したいディスプレイ回転情報
		// 出力 : 引数情報に変換された文字列
		// 説明 : ディスプレイの回転情報から文字列へ変換する
		public static string ConvertDisplayOrientationToString(DisplayOrientation displayOrientation)
		{
			// Because the fallback is Right90, any orientation other than the three listed
			// converts to "-r90" and comes back as RotateToRight90, so a round trip does not
			// preserve it.
			switch (displayOrientation)
			{
				case DisplayOrientation.RotateToRight90:     return RotateDisplayArgumentRight90;
				case DisplayOrientation.RotateToLeft90:      return RotateDisplayArgumentLeft90;
				case DisplayOrientation.Flipped180:          return RotateDisplayArgumentFlipped180;
				// 既定値はRight90をデフォルトで使用する
				default: return RotateDisplayArgumentRight90;
			}
		}

		// 入力 : 文字列から変換したい引数情報
		// 出力 : ディスプレイ情報（回転情報）に変換された値
		// 説明 : 文字列からディスプレイの回転情報へ変換する
		public static DisplayOrientation ConvertStringToDisplayOrientation(String argument)
		{
			// The comparison is exact and case-sensitive, so "-R90", null or an empty argument
			// maps to RotateToRight90.
			if (argument == RotateDisplayArgumentRight90) return DisplayOrientation.RotateToRight90;
			if (argument == RotateDisplayArgumentLeft90) return DisplayOrientation.RotateToLeft90;
			if (argument == RotateDisplayArgumentFlipped180) return DisplayOrientation.Flipped180;
			// 既定値はRight90をデフォルトで使用する
			return DisplayOrientation.RotateToRight90;
		}
	}
}
