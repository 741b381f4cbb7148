#!/bin/bash
# Stand-in for the instrument's FTP file store: Debian's pyftpdlib (python3-pyftpdlib) serving
# the folder that SNA2009/App.config names, on 127.0.0.1 with its port, user and password.
cd "$(dirname "$0")/.."
setting() { sed -n "s/.*key=\"$1\" value=\"\([^\"]*\)\".*/\1/p" SNA2009/App.config; }
host=$(setting FtpHost)
mkdir -p "$(setting FtpFolder)"
exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "${host##*:}" -w -d "$(setting FtpFolder)" \
    -u "$(setting FtpUser)" -P "$(setting FtpPassword)"
