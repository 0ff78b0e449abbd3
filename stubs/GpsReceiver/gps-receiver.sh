#!/bin/sh
# Stand-in for the GPS receiver (a device, not rebuilt): feeds recorded NMEA sentences, once a second,
# into a pseudo-terminal made with socat. Point the GpsToolsNET stand-in's setting at it:
#   stubs/GpsReceiver/gps-receiver.sh stubs/GpsReceiver/old-town.nmea /tmp/gps0 &
#   GPS_COM1=/tmp/gps0 ... mono bin/Map4Fun/Teldalia.exe
exec socat PTY,link="${2:-/tmp/gps0}",raw,echo=0 SYSTEM:"while true; do cat '$1'; sleep 1; done"
