#!/usr/bin/env python3
"""Stand-in for a GPS receiver, a device that is not here: serves NMEA 0183 sentences on a
pseudo-terminal, as a receiver does on its serial port.

    python3 receiver.py LINK FILE [SECONDS]

LINK becomes a symbolic link to the pseudo-terminal's device (point the COMn setting at it). The
lines of FILE are written one at a time, each ending in CRLF, SECONDS apart (0.1 if not given),
over and over until the program is stopped. A line that nobody reads is dropped, as a receiver's is.
"""
import os
import signal
import sys
import time
import tty

link, path = sys.argv[1], sys.argv[2]
pause = float(sys.argv[3]) if len(sys.argv) > 3 else 0.1
with open(path) as f:
    sentences = [line.strip() for line in f if line.strip()]

master, slave = os.openpty()
tty.setraw(slave)
os.set_blocking(master, False)
if os.path.lexists(link):
    os.remove(link)
os.symlink(os.ttyname(slave), link)
signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
print(f"serving {path} on {os.ttyname(slave)} ({link})", flush=True)
try:
    while True:
        for sentence in sentences:
            try:
                os.write(master, (sentence + "\r\n").encode("ascii"))
            except BlockingIOError:
                pass
            time.sleep(pause)
except KeyboardInterrupt:
    pass
finally:
    os.remove(link)
