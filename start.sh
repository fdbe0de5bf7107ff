#!/usr/bin/env bash
# Serves the built site (src/ unless BC_SITE says otherwise): fastcgi-mono-server4 on a local
# socket, with nginx in front on 127.0.0.1:${BC_PORT:-80}. Runs until stopped; stopping it ends both.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
site=$(cd "${BC_SITE:-$here/src}" && pwd)
port=${BC_PORT:-80}
run=$(mktemp -d)

cat > "$run/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
	access_log off;
	client_body_temp_path $run;
	fastcgi_temp_path $run;
	server {
		listen 127.0.0.1:$port;
		root $site;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass unix:$run/fastcgi.sock;
		}
	}
}
CONF

# The code joins paths with backslashes; MONO_IOMAP lets Mono map them
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/fastcgi.sock" &
fastcgi=$!
nginx -c "$run/nginx.conf" -g 'daemon off;' &
web=$!
trap 'kill $fastcgi $web 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "Serving $site on http://127.0.0.1:$port/"
wait
