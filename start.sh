#!/usr/bin/env bash
# Starts VelmeTo: MariaDB, the API stand-in in the background, and the app on http://localhost:5000.
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/mariadb.sh
dotnet build VelmeTo.sln
(cd stubs/VelmeTo.api && exec dotnet bin/Debug/net10.0/VelmeTo.api.dll > api.log 2>&1) &
trap 'kill $! 2>/dev/null' EXIT
echo "Open http://localhost:5000/ and sign in as driver@velmeto.test with the password Driver123!"
dotnet run --no-build --project VelmeTo.mobile --urls http://localhost:5000
