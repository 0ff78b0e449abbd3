#!/bin/sh
echo "Hello from the program folder: $0"
