#!/bin/bash
# Builds everything, then runs each test class in a process of its own: the engine, the game's
# singletons and the server stand-in are process-wide, so each class starts from a fresh launch.
set -e
cd "$(dirname "$0")/.."
dotnet build Game.slnx -v q
classes=$(dotnet test tests/Game.Tests/Game.Tests.csproj --no-build --list-tests | sed -n 's/^    \([A-Za-z0-9_]*\)\..*/\1/p' | sort -u)
passed=0; failed=0
for c in $classes; do
  if dotnet test tests/Game.Tests/Game.Tests.csproj --no-build --filter "FullyQualifiedName~$c." > /tmp/game-tests-$c.log 2>&1; then
    n=$(grep -oE 'Passed: +[0-9]+' /tmp/game-tests-$c.log | grep -oE '[0-9]+' | tail -1); passed=$((passed + ${n:-0}))
    echo "$c: passed $n"
  else
    n=$(grep -oE 'Failed: +[0-9]+' /tmp/game-tests-$c.log | grep -oE '[0-9]+' | tail -1); failed=$((failed + ${n:-1}))
    grep -E '^\s+Failed |Error Message' -A3 /tmp/game-tests-$c.log | head -40
  fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
