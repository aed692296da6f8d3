#!/usr/bin/env bash
# Builds the solution and runs every test project under Mono, one project at a time
# (the tests share Mono's registry).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all  # lets the code's backslash paths stand under Mono
dotnet build Pelrenor.sln -nologo -v q
dotnet test Pelrenor.sln --no-build -nologo -m:1
