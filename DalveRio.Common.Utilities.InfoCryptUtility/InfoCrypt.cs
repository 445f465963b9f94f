using System;
using System.Security.Cryptography;

namespace DalveRio.Common.Utilities.InfoCryptUtility
{
	/// <summary>
	/// Encrypts and decrypts small secrets (such as the print server token) with the data
	/// protection API and the entropy that the caller gives. Data is protected for the whole
	/// machine unless a scope is given, so a service and the users of its machine share it.
	/// </summary>
	public class InfoCrypt
	{
		private byte[] _entropy;
		private DataProtectionScope _scope;

		public InfoCrypt(byte[] entropy, DataProtectionScope? scope)
		{
			_entropy = entropy;
			_scope = scope ?? DataProtectionScope.LocalMachine;
		}

		public byte[] Encrypt(byte[] data)
		{
			return ProtectedData.Protect(data, _entropy, _scope);
		}

		public byte[] Decrypt(byte[] data)
		{
			return ProtectedData.Unprotect(data, _entropy, _scope);
		}
	}
}
