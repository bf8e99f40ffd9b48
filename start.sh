#!/bin/bash
# Starts the server stand-in on 127.0.0.1:$PORT (default 8090) unless one answers there already, then
# the game, with WWW_HOSTS pointing the quiz server, the news feed and the ad hosts at it.
# A second terminal running the same command is a second player on the same server.
# NO_SERVER=1 starts the game alone.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8090}
dotnet build quiz.slnx -v q -nologo > /dev/null
if [ -z "$NO_SERVER" ] && ! (exec 3<> /dev/tcp/127.0.0.1/$PORT) 2> /dev/null; then
	dotnet stubs/quiz_server/bin/Debug/net10.0/quiz_server.dll $PORT &
	SERVER=$!
	trap 'kill $SERVER' EXIT
	sleep 1
fi
H=127.0.0.1:$PORT
WWW_HOSTS="www.quiz-server.example=$H,www.newsfeed.example=$H,ad.de.doubleclick.net=$H" dotnet example/bin/Debug/net10.0/example.dll
