/*
 * Holds one seal for signing: its image bytes, an ID, a position rectangle, a single page and a
 * list of pages.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Runtime.CompilerServices;

namespace BrimeTor.Util {
	public class SignInfo {
		public byte[] stampData;
		public Int32 atPage;
		public string sealID;
		public rectF pos;
		public List<Int32> listPage;
	}
}
