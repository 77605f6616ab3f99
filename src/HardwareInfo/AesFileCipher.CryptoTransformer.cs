using System.IO;
using System.Runtime.CompilerServices;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		internal sealed partial class CryptoTransformer
		{
			public string PrimaryText;

			public string Password;

			public string Footer;

			public string ExtraText;

			public string BackupText;

			public string Checksum;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void WriteProtectedFile(string path, bool binary)
			{
				// Snapshot every text before trimming so the values written to disk can be
				// relative to the path while the object keeps its originals afterwards.
				string savedChecksum = Checksum;
				string savedPrimaryText = PrimaryText;
				string savedPassword = Password;
				string savedFooter = Footer;
				string savedExtraText = ExtraText;
				BackupText = (string)BackupText.Clone();
				string savedBackupText = BackupText;

				// Each field must be non-null, because Length is read directly. Empty texts are
				// left as they are.
				if (Checksum.Length > 0)
				{
					Checksum = TrimMatchingPath(path, Checksum);
				}
				if (PrimaryText.Length > 0)
				{
					PrimaryText = TrimMatchingPath(path, PrimaryText);
				}
				if (Password.Length > 0)
				{
					Password = TrimMatchingPath(path, Password);
				}
				if (Footer.Length > 0)
				{
					Footer = TrimMatchingPath(path, Footer);
				}
				if (BackupText.Length > 0)
				{
					BackupText = TrimMatchingPath(path, BackupText);
				}
				if (ExtraText.Length > 0)
				{
					ExtraText = TrimMatchingPath(path, ExtraText);
				}

				if (binary)
				{
					byte[] data = ExportBytes();
					// FileMode.Create truncates any existing file at the path, so nothing from an
					// older, longer file remains.
					FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
					stream.Write(data, 0, data.Length);
					CloseStream(stream);
				}
				else
				{
					BuildReport(false, false).SaveToFile(path);
				}

				// Put back the untrimmed texts after writing.
				Checksum = savedChecksum;
				PrimaryText = savedPrimaryText;
				ExtraText = savedExtraText;
				BackupText = savedBackupText;
				Password = savedPassword;
				Footer = savedFooter;
			}
		}
	}
}
