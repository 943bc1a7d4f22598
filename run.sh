#!/usr/bin/env bash
# Builds the manager, installs the stand-in service entry (Stopped) if it is missing, and starts it.
set -e
cd "$(dirname "$0")"
dotnet build src -o bin/app -nologo -v q
services="${SERVICES_DIR:-${TMPDIR:-/tmp}/services}"
service="$services/Credit Card Authentication Server"
mkdir -p "$services"
[ -f "$service" ] || echo Stopped > "$service"
exec mono bin/app/CreditCardAuthenticationManager.exe
