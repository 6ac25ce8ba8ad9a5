#!/usr/bin/env bash
# Stand-in for fontsdb.dll, the font library installed beside the programs: KeyWordUtil.InitResource adds
# ProgramFileDir + "fontsdb.dll" to iTextSharp's resource search, and the watermark code then loads the font
# "STZHONGS.ttf" from it. This builds a resource-only assembly of that name holding a free TrueType font with
# Latin and CJK glyphs under the resource name STZHONGS.ttf: by default the first font of Debian's
# fonts-wqy-microhei collection, taken out of the .ttc (iTextSharp reads a .ttf name as a single font).
#   make-fontsdb.sh FOLDER [FONT.ttf|FONT.ttc]
set -euo pipefail
dir=${1:?usage: make-fontsdb.sh FOLDER [FONT.ttf|FONT.ttc]}
font=${2:-/usr/share/fonts/truetype/wqy/wqy-microhei.ttc}
mkdir -p "$dir"
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
if [[ $font == *.ttc ]]; then
  cat > "$tmp/ttc0.cs" <<'CS'
using System; using System.IO;
static class Ttc0 {
    static uint U32(byte[] b, long o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }
    static void Put(byte[] b, long o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
    static void Main(string[] a) {
        byte[] c = File.ReadAllBytes(a[0]);
        long f = U32(c, 12);                      // offset of the collection's first font
        int n = c[f + 4] << 8 | c[f + 5];         // its number of tables
        int head = 12 + 16 * n;
        long size = head;
        for (int i = 0; i < n; i++) size += (U32(c, f + 12 + 16 * i + 12) + 3) & ~3u;
        byte[] o = new byte[size];
        Array.Copy(c, f, o, 0, head);
        long pos = head;
        for (int i = 0; i < n; i++) {
            long rec = 12 + 16 * i;
            uint off = U32(c, f + rec + 8), len = U32(c, f + rec + 12);
            Array.Copy(c, off, o, pos, len);
            Put(o, rec + 8, (uint)pos);
            pos += (len + 3) & ~3u;
        }
        File.WriteAllBytes(a[1], o);
    }
}
CS
  mcs -nologo -out:"$tmp/ttc0.exe" "$tmp/ttc0.cs"
  mono "$tmp/ttc0.exe" "$font" "$tmp/font.ttf"
  font=$tmp/font.ttf
fi
echo '[assembly: System.Reflection.AssemblyTitle("fontsdb")]' > "$tmp/fontsdb.cs"
mcs -nologo -target:library -out:"$dir/fontsdb.dll" -resource:"$font",STZHONGS.ttf "$tmp/fontsdb.cs"
