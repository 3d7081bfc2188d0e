#!/usr/bin/env python3
"""Stand-in for the mount's servo controller (a device that can't be had here).

It answers the controller's serial protocol on a pseudo-terminal and links LINK to the pty, so
the program's cfg.ComPort can name LINK:
  ASCII commands ending in CR (stray LFs and ACS checksum bytes tolerated), replied to with
  "<letter><number>\\r\\n"; XV gives the version, queries (XO, XC, XE, YO...) give values, set
  commands (XP#, XR#, XXN#, PEC commands...) are stored and echoed;
  SC\\r[\\\\] gives the 514-byte config block with its sum;
  XXS\\r and YXR\\r + 34 bytes (targets, speeds, adders, checksum) give the 41-byte status frame.
The encoders move toward the commanded targets at the commanded speeds; the ms clock runs. Each
axis has a home sensor (alarm word bit 0x2000) where a new configuration puts home
(PrimHomePosition 0, SecHomePosition 90): the primary's at motor count 0 of a turn, the
secondary's a quarter turn on. It signals for 0.2 s each time the axis passes that angle, and
while the axis rests on it. Each axis's pot (the low 12 bits of its alarm word) reads its angle, the
secondary's plus 90 degrees.
The RA (Y) worm has a periodic error of PE arc seconds (sine over one worm turn of WORM motor
ticks). PEC: YXL/YXI arm recording, which starts at the worm's index (segment 0, alarm bit
0x1000) and stores for each of the 256 segments the correction (motor ticks) that undoes the
error across it; YXE,i,v sets an entry, YXE dumps "Ei,v" x256, YXM clears, YXK/XXJ1 play,
XXJ0 stops. Frame byte 29 is the worm segment (the PEC index).

Usage: servosim.py LINK [--quiet] [--az TICKS] [--al TICKS] [--control PORT] [--pe ASEC] [--worm TICKS]
Lines on stdin (or on the TCP port --control PORT at 127.0.0.1) move the encoders from outside:
  az 5000000   az =-5000   al +250000   al -1000   (motor ticks: absolute, or relative with a
  sign; the scope encoders follow)
  quiet 1|0    (stop/resume answering)   key N   (hand pad bits)   status
Mono's SerialPort needs ptyshim.c (LD_PRELOAD) to open a pty.
"""
import argparse, math, os, select, signal, socket, struct, sys, time, tty

FREQ = 1953.0           # servo loop, Hz: ticks/s = speed * FREQ / 65536
BAUD = 19200


def speed(dps, tpr):
    return int(round(tpr * dps / (FREQ * 0.0054931641)))


def pot_counts(deg):
    """The A/D word of an axis pot wired as a new configuration describes it: 5 kOhm across 5 V,
    its 340 degrees of travel on 10..350 (dead at the ends), the wiper loaded by 63.4 kOhm over a
    20 kOhm pull-down that the A/D reads, 2048 counts = 1.2 V."""
    r = min(max((deg % 360 - 10) / 340, 0), 1) * 5000.0  # wiper to the bottom end, ohms
    low = r * 83400 / (r + 83400)                       # that part parallel to the load
    return int(round(5.0 * low / (5000 - r + low) * 20000 / 83400 / 1.2 * 2048))


def i32(v):
    return ((int(round(v)) + 2**31) % 2**32) - 2**31


class Axis:
    def __init__(self, mtpr, stpr, pos, home):
        self.mtpr, self.stpr = mtpr, stpr
        self.home = home * mtpr / 360.0         # motor count of the home sensor
        self.passed = 0.0                       # when the axis last passed it (monotonic)
        self.pos = self.target = float(pos)
        self.speed = 0
        self.manual = False
        self.latched = i32(pos)
        self.lastscp = int(self.scope())

    def scope(self):
        return self.pos * self.stpr / self.mtpr

    def stopped(self):
        return self.manual or self.speed <= 0 or self.pos == self.target

    def off_home(self):
        return (self.pos - self.home + self.mtpr / 2) % self.mtpr - self.mtpr / 2

    def step(self, dt):
        was = self.off_home()
        if not self.stopped():
            d = self.target - self.pos
            st = self.speed * FREQ / 65536.0 * dt
            self.pos = self.target if abs(d) <= st else self.pos + (st if d > 0 else -st)
        if was * self.off_home() <= 0 and abs(was - self.off_home()) < self.mtpr / 2:
            self.passed = time.monotonic()
        s = int(self.scope())
        if s != self.lastscp:       # motor count at the last scope-encoder tick
            self.latched, self.lastscp = i32(self.pos), s

    def move_to(self, pos):
        if self.stopped():
            self.target = pos
        self.pos = float(pos)


class Sim:
    def __init__(self, a):
        self.x = Axis(a.mot_tpr, a.scp_tpr, a.al, 90)    # X: secondary (Alt/Dec)
        self.y = Axis(a.mot_tpr, a.scp_tpr, a.az, 0)     # Y: primary (Az/RA)
        self.quiet = a.quiet
        self.acs = False
        self.keybits = 0
        self.xbits = 0
        self.ybits = 0
        self.ms0 = a.ms - time.monotonic() * 1000
        self.params = {}
        self.pec = [0] * 256
        self.worm = a.worm or a.mot_tpr / 360.0     # motor ticks per worm turn
        self.peamp = a.pe / 1296000.0 * a.mot_tpr   # periodic error amplitude, motor ticks
        self.segn = int(self.y.pos // (self.worm / 256))
        self.rec = -1                               # PEC record: -1 idle, 0 armed, >0 segments left
        self.buf = bytearray()
        self.out = []               # (due time, bytes)
        self.free = 0.0             # when the line is free again

    def ms(self):
        return int(time.monotonic() * 1000 + self.ms0) & 0xffffffff

    def send(self, data):
        if self.quiet:
            return
        self.free = max(time.monotonic(), self.free) + len(data) * 10.0 / BAUD
        self.out.append((self.free, bytes(data)))

    def line(self, s):
        self.send((s + "\r\n").encode("latin1"))

    def pe(self, i):
        """The RA worm's periodic error at the start of segment i, in whole motor ticks."""
        return round(self.peamp * math.sin(2 * math.pi * i / 256))

    def pec_step(self):
        """Walks the worm segments passed since the last call; while recording, each one gets the
        correction for the error across it, and after a whole turn recording stops."""
        n = int(self.y.pos // (self.worm / 256))
        self.segn = min(max(self.segn, n - 512), n + 512)
        while self.segn != n:
            d = 1 if n > self.segn else -1
            i = (self.segn if d > 0 else self.segn - 1) % 256
            self.segn += d
            if self.rec > 0:
                self.pec[i] = self.pe(i) - self.pe(i + 1)
                self.rec = self.rec - 1 or -1
            elif self.rec == 0 and self.segn % 256 == 0:
                self.rec = 256
        self.ybits = self.ybits | 2 if self.rec > 0 else self.ybits & ~2

    def frame(self):
        self.pec_step()
        b = bytearray(41)
        b[0] = 0xA9
        x, y = self.x, self.y
        struct.pack_into("<iiii", b, 1, i32(x.pos), i32(y.pos), i32(x.scope()), i32(y.scope()))
        b[17], b[18], b[19] = self.keybits & 0xff, self.xbits & 0xff, self.ybits & 0xff
        b[20] = (1 if x.stopped() else 0) | (16 if y.stopped() else 0) | (2 if x.manual else 0) | (32 if y.manual else 0)
        pot = lambda a, plus: pot_counts(a.pos / a.mtpr * 360 + plus)  # the secondary's: angle + 90
        home = lambda a: 0x2000 if time.monotonic() - a.passed < 0.2 else 0
        seg = self.segn % 256
        struct.pack_into("<HHI", b, 21, pot(y, 0) | (0x1000 if seg == 0 else 0) | home(y), pot(x, 90) | home(x), self.ms())
        b[29] = seg                                             # worm segment (PEC index)
        b[30] = int(y.pos / y.mtpr * 256) & 0xff                # worm phase
        struct.pack_into("<ii", b, 31, x.latched, y.latched)
        s = sum(b[:39])
        b[39], b[40] = s & 0xff, ~(s >> 8) & 0xff
        return b

    def config(self):
        b = bytearray(514)
        for at, a in ((0, self.x), (100, self.y)):
            struct.pack_into("<i", b, at, 500)                                  # acceleration
            struct.pack_into("<iiii", b, at + 30, speed(2.0, a.mtpr), speed(0.25, a.mtpr),
                             speed(0.05, a.mtpr), speed(0.5 / 240, a.mtpr))     # slew pan tweak guide
            struct.pack_into("<ii", b, at + 50, int(a.mtpr), int(a.stpr))       # ticks per rev
        s = sum(b[:512])
        b[512], b[513] = s & 0xff, (s >> 8) & 0xff
        return b

    def move(self, p):
        """YXR payload: X target, X speed, Y target, Y speed, adders (unused), sum."""
        s = sum(p[:32])
        if p[32] != s & 0xff or p[33] != ~(s >> 8) & 0xff:
            return False
        xt, xs, yt, ys = struct.unpack_from("<iiii", p, 0)
        for a, t, v in ((self.x, xt, xs), (self.y, yt, ys)):
            a.target, a.speed = float(t), max(v, 0)
        return True

    def feed(self, data):
        self.buf += data
        b = self.buf
        while b:
            if not 0x41 <= b[0] <= 0x5A:                # commands start with a capital: a
                del b[0]                                # stray LF or checksum byte goes
            elif b[:4] == b"YXR\r":
                if len(b) < 38:
                    return
                if self.move(b[4:38]):
                    self.send(self.frame())
                del b[:38]
            elif b[:4] == b"XXS\r":
                del b[:4]
                self.send(self.frame())
            elif b[:3] == b"SC\r":
                del b[:4 if b[3:4] == b"\\" else 3]
                self.send(self.config())
            else:
                i = b.find(b"\r")
                if i < 0 or (self.acs and len(b) < i + 2):
                    if len(b) > 4096:
                        del b[:]
                    return
                cmd = b[:i].decode("latin1")
                del b[:i + (2 if self.acs else 1)]     # ACS: one checksum byte after the CR
                self.ascii(cmd)

    def ascii(self, cmd):
        if not cmd:
            return
        ax = cmd[0] if cmd[0] in "XY" else "X"
        rest = cmd[1:] if cmd[0] in "XY" else cmd
        ctl = len(rest) > 1 and rest[0] == "X"          # controller-wide: XXN, YXM...
        if ctl:
            rest = rest[1:]
        j = 0
        while j < len(rest) and rest[j].isalpha():
            j += 1
        name, arg = rest[:j], rest[j:]
        a = self.x if ax == "X" else self.y
        key = ("C" if ctl else ax) + name
        if name == "V":
            return self.line("V125")
        if ctl and name == "Y":
            self.acs = arg == "1"
        elif ctl and name == "N" and arg:
            self.xbits = int(arg)
        elif ctl and name == "N":
            return self.line("N" + str(self.xbits))
        elif ctl and name == "E":
            if not arg:                                 # PEC table dump
                for i, v in enumerate(self.pec):
                    self.line("E%d,%d" % (i, v))
                return
            i, v = arg.strip(",").split(",")
            self.pec[int(i) & 255] = int(float(v))
        elif ctl and name == "S":
            self.x.speed = self.y.speed = 0
        elif ctl and name == "K":                       # PEC playback on (Y bit 0x01)
            self.ybits |= 1
        elif ctl and name == "J" and arg:               # J1 plays, J0 stops playing or recording
            self.ybits, self.rec = (self.ybits | 1, self.rec) if arg == "1" else (self.ybits & ~3, -1)
        elif ctl and name in ("L", "I"):                # arm PEC record
            self.rec = 0
        elif ctl and name == "M":                       # clear the PEC table
            self.pec = [0] * 256
        elif not ctl and name == "Y" and arg:
            self.ms0 = int(arg) - time.monotonic() * 1000  # clock reload
        elif not ctl and name in ("A", "M"):
            a.manual = name == "M"
        if arg:
            self.params[key] = arg
            return self.line(name + arg)
        default = {"O": "128", "C": "35", "E": "0", "H": "72", "J": "0", "W": "0"}.get(name, "0")
        self.line(name[-1:] + str(self.params.get(key, default)))  # XPP -> P..., XPH -> H...

    def control(self, s):
        w = s.split()
        if len(w) == 2 and w[0] in ("az", "al"):
            a = self.y if w[0] == "az" else self.x
            v = float(w[1].lstrip("="))
            a.move_to(a.pos + v if w[1][0] in "+-" else v)
        elif len(w) == 2 and w[0] == "quiet":
            self.quiet = w[1] == "1"
        elif len(w) == 2 and w[0] == "key":
            self.keybits = int(w[1])
        return "az=%d al=%d ms=%d\n" % (self.y.pos, self.x.pos, self.ms())


def main():
    ap = argparse.ArgumentParser(description="servo controller stand-in on a pty")
    ap.add_argument("link")
    ap.add_argument("--quiet", action="store_true", help="answer nothing (a silent controller)")
    ap.add_argument("--az", type=float, default=0)
    ap.add_argument("--al", type=float, default=0)
    ap.add_argument("--mot-tpr", type=float, default=1e7)
    ap.add_argument("--scp-tpr", type=float, default=8192)
    ap.add_argument("--ms", type=int, default=100000, help="controller clock at start, ms")
    ap.add_argument("--control", type=int, default=0, help="TCP port on 127.0.0.1 for control lines")
    ap.add_argument("--pe", type=float, default=10, help="RA worm periodic error, arc seconds")
    ap.add_argument("--worm", type=float, default=0, help="motor ticks per worm turn (mot-tpr/360)")
    a = ap.parse_args()
    sim = Sim(a)
    master, slave = os.openpty()            # the slave stays open here, so reads never hit EIO
    tty.setraw(slave)
    os.set_blocking(master, False)
    if os.path.islink(a.link):
        os.unlink(a.link)
    os.symlink(os.ttyname(slave), a.link)

    def bye(*_):
        if os.path.islink(a.link) and os.readlink(a.link) == os.ttyname(slave):
            os.unlink(a.link)
        sys.exit(0)
    signal.signal(signal.SIGTERM, bye)
    signal.signal(signal.SIGINT, bye)
    srv = None
    if a.control:
        srv = socket.socket()
        srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        srv.bind(("127.0.0.1", a.control))
        srv.listen(2)
    ins = [master, sys.stdin] + ([srv] if srv else [])
    print("servosim ready", a.link, "->", os.ttyname(slave), flush=True)
    last = time.monotonic()
    while True:
        now = time.monotonic()
        wait = min([0.005] + [max(0, t - now) for t, _ in sim.out[:1]])
        r, _, _ = select.select(ins, [], [], wait)
        now = time.monotonic()
        sim.x.step(now - last)
        sim.y.step(now - last)
        last = now
        for f in r:
            if f is master:
                try:
                    sim.feed(os.read(master, 4096))
                except BlockingIOError:
                    pass
            elif f is srv:
                ins.append(srv.accept()[0])
            elif f is sys.stdin:
                s = sys.stdin.readline()
                if not s:
                    ins.remove(sys.stdin)
                else:
                    print(sim.control(s), end="", flush=True)
            else:
                s = f.recv(1024).decode("latin1", "replace")
                if not s:
                    ins.remove(f)
                    f.close()
                else:
                    f.sendall("".join(sim.control(l) for l in s.splitlines()).encode())
        while sim.out and sim.out[0][0] <= time.monotonic():
            try:
                os.write(master, sim.out.pop(0)[1])
            except OSError:
                pass


if __name__ == "__main__":
    main()
