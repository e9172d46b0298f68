#!/usr/bin/env bash
# 004_CyneLorUpdater のテスト: 本物の CyneLorUpdater.exe を Mono で起動し、メッセージボックスに xdotool で答えて終了コードを見る。
# Tests of 004: the real checker under Mono, answering its message box with xdotool. Run after the Release build of 004:
#   xvfb-run -a bash 004_CyneLorUpdater/tests/run.sh
set -u
cd "$(dirname "$0")/../.."
d=$(mktemp -d); www=$(mktemp -d); mkdir "$www/update"
# インストール先と同じ並び: チェッカーの隣に 003 のビルド (CyneLor.dll, 003 のファイルバージョン) を CyneLor.exe として置く
cp -r 004_CyneLorUpdater/src/bin/Release/net48/. "$d"
dll=003_CyneLor/src/bin/Release/net10.0-windows/CyneLor.dll
[ -f $dll ] || dotnet build 003_CyneLor/src/CyneLor.csproj -c Release -v q > /dev/null
cp $dll "$d/CyneLor.exe" || exit 1
# 更新サーバーの stand-in (127.0.0.1, 空きポート)。バージョンファイルはケースごとに書く
python3 -u -m http.server --bind 127.0.0.1 --directory "$www" 0 > "$www/log" 2>&1 & srv=$!
trap 'kill $srv; rm -rf "$d" "$www"' EXIT
until port=$(grep -oE 'port [0-9]+' "$www/log" | cut -d' ' -f2); [ -n "$port" ]; do sleep 0.2; done
sed -i "s|http://updates.example/|http://127.0.0.1:$port/|" "$d/CyneLorUpdater.exe.config"
read -r A B C D < <(python3 -c 'import struct,sys;d=open(sys.argv[1],"rb").read();i=d.find(struct.pack("<I",0xFEEF04BD));ms,ls=struct.unpack_from("<II",d,i+8);print(ms>>16,ms&65535,ls>>16,ls&65535)' "$d/CyneLor.exe")
echo "CyneLor.exe file version: $A.$B.$C.$D"
pass=0 fail=0
# check 名前 サーバーの版 引数 待つ窓のタイトル 押すキー 期待する終了コード
check() {
  printf '[LATEST VERSION]\n%s\n' "$2" > "$www/update/cynelor"
  LANG=C.UTF-8 timeout 120 mono "$d/CyneLorUpdater.exe" $3 & pid=$!
  w=$(timeout 60 xdotool search --sync --name "^$4\$" | head -1)
  [ -n "$w" ] && sleep 1 && xdotool key --window "$w" $5 2> /dev/null
  wait $pid; rc=$?
  if [ -n "$w" ] && [ $rc = "$6" ]; then pass=$((pass+1)); echo "ok   $1"
  else fail=$((fail+1)); echo "FAIL $1: exit $rc, window '$4' ${w:-not shown}"; fi
}
check "newer build, accepted: 2" "$A.$B.$((C+1)).$D" -forsell "CyneLor Updater" Return 2
check "newer build, declined: 1" "$A.$B.$((C+1)).$D" -forsell "CyneLor Updater" "Tab Return" 1
check "newer major version, accepted: 3" "$((A+1)).0.0.0" -forsell "CyneLor Updater" Return 3
check "same version: 1" "$A.$B.$C.$D" -forsell "CyneLor Updater" Return 1
check "no -forsell: 0" "$A.$B.$C.$D" "" "CyneLor Updater - Error" Return 0
echo "Passed: $pass, Failed: $fail"
[ $fail -eq 0 ]
