#!/usr/bin/env bash
# Tests the page through ./start.sh over HTTP, as clients send their requests.
cd "$(dirname "$0")/.."
rm -rf src/Logs
setsid ./start.sh > /tmp/frontend-start.log 2>&1 &
trap "kill -- -$! 2> /dev/null" EXIT
url=http://127.0.0.1:8080/DumpComponentInfoInDB.aspx
for i in $(seq 150); do curl -sf -o /dev/null "$url?param=1" && break; sleep 2; done
key=$(sed -n 's/.*"WAVE_API_KEY" value="\([^"]*\)".*/\1/p' src/Web.config)
passed=0 failed=0

check()
{
    if [ "$2" = "$3" ]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1: got '$2', want '$3'"; fi
}
send()
{
    curl -s -G -o /dev/null -w '%{http_code}' "$url" "$@"
}
rows()
{
    mysql -N odin -e "SELECT COUNT(*) FROM ClientLoginAndComponentInfo WHERE UserID = '$1'"
}
# A record for user $1, component $2, version $3; and a query string of two such records.
rec()
{
    echo "$1|g1|1|mac1|127.0.0.1|2026-12-13 10:00|srv|$2|$3|5.0|2026-12-01|42"
}
qs()
{
    echo "sComponentInfo=$(rec "$1" c1 1.0)~$(rec "$1" c2 1.0)&DBPWD=secret"
}
mysql odin -e "DELETE FROM ClientLoginAndComponentInfo"

send --data-urlencode "sComponentInfo=$(rec plain c1 1.0)~$(rec plain c2 1.0)" --data-urlencode "DBPWD=secret" > /dev/null
check "plain request stores both records" "$(mysql -N odin -e "SELECT GROUP_CONCAT(CONCAT_WS('|', UserID, GroupID, ComponentType, MACId, IPAddress, LastLoginTime, ServerName, CompName, CompVersion, CompProductVersion, CompModifiedDate, CompSize) ORDER BY CompName SEPARATOR '~') FROM ClientLoginAndComponentInfo")" "$(rec plain c1 1.0)~$(rec plain c2 1.0)"
send --data-urlencode "sComponentInfo=$(rec plain c1 2.0)~$(rec plain c2 1.0)" > /dev/null
check "a record sent again updates its row" "$(rows plain) $(mysql -N odin -e "SELECT CompVersion FROM ClientLoginAndComponentInfo WHERE CompName = 'c1'")" "2 2.0"
check "log shows DBPWD as ****" "$(grep -c 'DBPWD=\*\*\*\*' src/Logs/ErrorLog.log) $(grep -c secret src/Logs/ErrorLog.log)" "1 0"

send --data param=1 --data-urlencode "$(qs param)" > /dev/null
check "a request holding param stores nothing" "$(rows param)" 0
send --data-urlencode "sComponentInfo=a|b~c|d" > /dev/null
check "too few fields are logged in FE" "$(grep -c IndexOutOfRangeException src/Logs/FE.log)" 1
(for i in $(seq 40); do send --data-urlencode "sComponentInfo=$(rec many a$i 1.0)~$(rec many b$i 1.0)" > /dev/null & done; wait)
check "requests at once store all their records" "$(rows many)" 80

send --data type=1 --data-urlencode "enct=$(printf %s "$(qs base64)" | base64 -w0)" > /dev/null
check "type=1 stores both records" "$(rows base64)" 2
send --data type=2 --data-urlencode "enct=$(printf %s "$(qs tdes)" | openssl enc -des-ede -K "$(printf %s "$key" | md5sum | cut -c1-32)" -a -A)" > /dev/null
check "type=2 stores both records" "$(rows tdes)" 2
check "type=1 with enct not base64 answers 200" "$(send --data type=1 --data-urlencode "enct=$(qs bad)")" 200
check "type=1 with enct not base64 stores nothing" "$(rows bad)" 0

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
