#!/usr/bin/env bash
# Runs a command in the PC side of the project's own two network namespaces, which it creates
# if missing: torvovel-pc (10.77.0.1/24) and torvovel-base (10.77.0.2/24), joined by a veth pair.
# With --base FEATURES it first starts the base stand-in in the base side, answering with those
# feature flags, and stops it by its PID when the command ends. Needs root and a built checkout.
# usage: stubs/netns.sh [--base FEATURES] COMMAND [ARGS...]
set -eu
here=$(cd "$(dirname "$0")" && pwd)
pc=torvovel-pc base=torvovel-base
searchPort=10998   # NotionProBaseUtil.SearchPort

if ! ip netns list | grep -qw "$pc"; then
    ip netns add "$pc"
    ip netns add "$base"
    ip link add tvpc0 netns "$pc" type veth peer name tvbase0 netns "$base"
    ip -n "$pc" addr add 10.77.0.1/24 dev tvpc0
    ip -n "$base" addr add 10.77.0.2/24 dev tvbase0
    ip -n "$pc" link set lo up
    ip -n "$pc" link set tvpc0 up
    ip -n "$base" link set lo up
    ip -n "$base" link set tvbase0 up
    # A default gateway for the Base Configuration dialog to show.
    ip -n "$pc" route add default via 10.77.0.2
    until ip -n "$base" link show tvbase0 | grep -q "state UP"; do sleep 0.1; done
fi

if [ "${1:-}" = "--base" ]; then
    ip netns exec "$base" mono "$here/BaseStandIn/bin/Debug/net48/BaseStandIn.exe" "$searchPort" "$2" &
    standIn=$!
    trap 'kill "$standIn"' EXIT
    shift 2
    until ip netns exec "$base" ss -uln | grep -q ":$searchPort "; do sleep 0.1; done
fi

ip netns exec "$pc" env MONO_IOMAP=all "$@"
