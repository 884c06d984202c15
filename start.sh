#!/usr/bin/env bash
# Starts the reader as a user runs it: builds if needed, starts the stand-ins for the outside services
# (stubs/services.py: HTTP proxy, SMTP sink), gives a first run the settings in start.settings and runs
# the program under mono (under Xvfb where no display is set). The program's files and what the stand-ins
# receive go to the state folder (VIS_STATE, default ./run).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
state=${VIS_STATE:-$here/run}
readings=${VIS_READINGS:-$here/stubs/readings.txt}
dotnet build -v q -nologo "$here/GenericHid.csproj" >/dev/null
mkdir -p "$state/C:/VIS"

python3 "$here/stubs/services.py" --http 8899 --smtp 2525 --dir "$state" &
trap "kill $! 2>/dev/null" EXIT

seed='System.Action<string, string, string> seed = (key, name, value) => { var k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\" + key); if (k.GetValue(name) == null) k.SetValue(name, value); k.Close(); };'
while IFS='|' read -r key name value; do
	case "$key" in ''|'#'*) continue ;; esac
	[ "$value" = READINGS ] && value=$readings
	seed="$seed seed(\"$key\", \"$name\", @\"$value\");"
done < "$here/start.settings"
csharp -e "$seed"

export MONO_IOMAP=all http_proxy=http://127.0.0.1:8899 no_proxy=localhost,127.0.0.1 PATH="$here/stubs/cmd:$PATH"
cd "$state"
if [ -n "${DISPLAY:-}" ]; then
	mono "$here/bin/Debug/net48/GenericHid.exe"
else
	xvfb-run -a mono "$here/bin/Debug/net48/GenericHid.exe"
fi
