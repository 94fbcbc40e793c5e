#!/bin/sh
# Builds and starts Stock Stalker under Mono with the stand-ins of this machine (see README.md):
# a display with a window manager, a tray, the Tahoma font, the registry's Run key, the server
# names pointed at the stub server, the browser stand-in, and a process name that the
# one-instance check can see.
# Usage: ./start.sh [version that the stub's Current_Version/ answers, default 1.0.0.0]
set -e
here=$(cd "$(dirname "$0")" && pwd)
app="$here/src/Applications/Desktop/StockStalker/bin/Debug/net48"
stub="$here/stubs/bin/Debug/net48"
dotnet build -v q --nologo "$here/src/Applications/Desktop/StockStalker/StockStalker.csproj" >/dev/null
dotnet build -v q --nologo "$here/stubs/StubServer.csproj" >/dev/null

if [ -z "$DISPLAY" ]; then
	export DISPLAY=:77
	pgrep -f "Xvfb $DISPLAY" >/dev/null || { Xvfb $DISPLAY -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 2; openbox >/dev/null 2>&1 & sleep 1; }
fi
pgrep -f "trayer --display $DISPLAY " >/dev/null || { trayer --display $DISPLAY --edge top --align right --widthtype request --height 24 --transparent false >/dev/null 2>&1 & sleep 1; }

mkdir -p "$HOME/.fonts" "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run"
[ -e "$HOME/.fonts/tahoma.ttf" ] || { ln -sf /usr/share/wine/fonts/tahoma*.ttf "$HOME/.fonts/" && fc-cache -f >/dev/null; }

grep -q "streamerapi.finance.yahoo.com" /etc/hosts || echo "127.0.0.1 download.finance.yahoo.com streamerapi.finance.yahoo.com www.vendor.example" >> /etc/hosts
pgrep -f StubServer.exe >/dev/null || { mono "$stub/StubServer.exe" "${1:-1.0.0.0}" >> /tmp/stockstalker-stub.log 2>&1 & sleep 1; }

export BROWSER="$here/stubs/browser"
cp -u "$(command -v mono)" "$app/StockStalker"
exec "$app/StockStalker" --debug "$app/StockStalker.exe"
