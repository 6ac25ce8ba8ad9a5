#!/usr/bin/env bash
# Makes the HTTPS server certificate that PdfSigner.AddCertFile imports: localhost.pfx (password 123456) in the
# folder given, a fresh self-signed key each time (never committed). Mono's TLS reads only the legacy PKCS#12
# algorithms, hence the PBE and MAC options.
set -euo pipefail
dir=${1:?usage: make-localhost-pfx.sh CERT-FOLDER}
mkdir -p "$dir"
tmp=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj /CN=localhost \
  -addext subjectAltName=DNS:localhost,IP:127.0.0.1 -keyout "$tmp/key.pem" -out "$tmp/cert.pem" 2>/dev/null
openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass:123456 \
  -inkey "$tmp/key.pem" -in "$tmp/cert.pem" -out "$dir/localhost.pfx"
rm -rf "$tmp"
