#!/usr/bin/env bash
# Runs a command with the stand-ins it needs, then stops them: the web-service stand-in
# services.py on 127.0.0.1:18617 as http_proxy (its TLS certificate trusted by Mono in a folder
# of this run only), and a virtual display (xvfb-run) for WinForms.
# Usage: bash stubs/run.sh COMMAND...
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=18617
run=$(mktemp -d)
trap 'kill "$server" 2>/dev/null || true; rm -rf "$run"' EXIT

openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=www.googleapis.com \
    -addext subjectAltName=DNS:www.googleapis.com,DNS:m.5c.com.cn -addext basicConstraints=critical,CA:TRUE \
    -keyout "$run/key.pem" -out "$run/cert.pem" 2>/dev/null
# Mono keeps its user certificate store under XDG_CONFIG_HOME.
export XDG_CONFIG_HOME="$run/config"
cert-sync --quiet --user "$run/cert.pem"

python3 "$here/services.py" "$port" "$here/places.json" "$run/outbox.txt" "$run/cert.pem" "$run/key.pem" \
    2>"$run/services.log" &
server=$!
for _ in $(seq 100); do
    (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 0.1
done

export http_proxy="http://127.0.0.1:$port" STUB_OUTBOX="$run/outbox.txt"
xvfb-run -a "$@"
