#!/usr/bin/env python3
"""Stand-in for the cameras the script window drives (devices and servers that can't be had here).

Each image is a 16-bit FITS file of a rendered star field (background, noise, Gaussian stars).

IP camera ("IP Camera (CymeRa Protocol)", IPCameraClientNS): a TCP server on HOST:--ip PORT. The
client sends one line per command; every command gets one reply framed as
"PacketHeader" + int32 LE total length (16 + payload) + payload. Commands:
  GetCameraStatus                     -> "<CameraStates flags>;<words>;"
  StartExposure <path|XFR> <s> <dark> <bin>
                                      exposes for s seconds; then with XFR the image waits in the
                                      buffer (flags 0x800) until TransferTheImage, otherwise it is
                                      written to path (the camera shares the client's disk)
  TransferTheImage                    -> payload = the FITS bytes; then ImageReady (0x20)
  SetSubFrame x y w h (fractions) | SetSubFrame Full, SetCoolerTemp t, SetCoolerON/OFF,
  SetFocuserPosition n, SetStartFocuserPosition n, SetBothFocuserPositions a b -> status reply
HTTP camera ("ATLAS") and the sky-survey (DSS) server: an HTTP server on HOST:--http PORT that
answers any GET with a FITS image; "Pixels=W,H" and "position=RAdeg,Decdeg" in the query (the
DSS request) set its size and the field centre written to its header.

With --lx200 PORT the IP camera sees the real sky instead of a random field: at each exposure it
asks the program's LX200 server (127.0.0.1:PORT, :GR# and :GD#) where the mount reports it points,
adds --offset DRA DDEC (arc minutes, to RA and to Dec: where the mount truly points, off from
what it reports),
takes that position from the equinox of date back to J2000, and renders the stars of
astrometry.net's Tycho-2 index around it (query-starkd), north up and east left, --scale arcsec
per pixel, stars down to --maglimit (0: no stars, as under clouds).

Usage: camsim.py [--ip PORT] [--http PORT] [--host 127.0.0.1] [--size W H]
                 [--lx200 PORT [--offset DRA DDEC] [--scale S] [--maglimit M]]
"""
import argparse, math, random, socket, socketserver, struct, subprocess, threading, time, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

IDLE, EXPOSING, READY, ERROR, INBUFFER = 0x1, 0x4, 0x20, 0x40, 0x800


def card(key, value):
    if value is True:
        s = "%-8s= %20s" % (key, "T")
    elif isinstance(value, str):
        s = "%-8s= '%s'" % (key, value)
    else:
        s = "%-8s= %20s" % (key, value)
    return s.ljust(80)[:80]


def sexa(v, sign):
    s = "-" if v < 0 else ("+" if sign else "")
    v = abs(v)
    d = int(v); m = int((v - d) * 60); sec = (v - d - m / 60.0) * 3600
    return "%s%02d %02d %04.1f" % (s, d, m, sec)


def render(w, h, seed, exptime=1.0, ra=None, dec=None, stars=None):
    """A star field as FITS bytes: same seed, same stars; or the given stars (x, y, peak)."""
    rnd = random.Random(seed)
    sky = 1000.0
    img = [sky + rnd.gauss(0, 12) for _ in range(w * h)]
    if stars is None:
        stars = [(rnd.uniform(0, w), rnd.uniform(0, h), min(60000.0, 200.0 * exptime / rnd.uniform(0.01, 1.0) ** 1.5))
                 for _ in range(max(5, w * h // 2500))]
    for x, y, peak in stars:
        for j in range(max(0, int(y) - 5), min(h, int(y) + 6)):
            for i in range(max(0, int(x) - 5), min(w, int(x) + 6)):
                img[j * w + i] += peak * math.exp(-((i - x) ** 2 + (j - y) ** 2) / (2 * 1.6 ** 2))
    cards = [card("SIMPLE", True), card("BITPIX", 16), card("NAXIS", 2), card("NAXIS1", w),
             card("NAXIS2", h), card("BZERO", 32768), card("BSCALE", 1), card("EXPTIME", exptime),
             card("DATE-OBS", time.strftime("%Y-%m-%dT%H:%M:%S", time.gmtime()))]
    if ra is not None:
        cards += [card("OBJCTRA", sexa(ra / 15.0, False)), card("OBJCTDEC", sexa(dec, True))]
    cards.append("END".ljust(80))
    head = "".join(cards).encode("ascii")
    head += b" " * (-len(head) % 2880)
    data = struct.pack(">%dh" % (w * h), *(int(min(65535, max(0, v))) - 32768 for v in img))
    return head + data + b"\0" * (-len(data) % 2880)


def lx200_position(port):
    """The mount's reported RA and Dec (degrees, equinox of date) from the program's LX200 server."""
    with socket.create_connection(("127.0.0.1", port), 5) as s:
        def ask(cmd):
            s.sendall(cmd.encode("ascii"))
            r = b""
            while not r.endswith(b"#"):
                c = s.recv(1)
                if not c:
                    raise OSError("LX200 closed")
                r += c
            return [float(v) for v in r[:-1].decode().replace("*", ":").lstrip("+").split(":")]
        ra = ask(":GR#")
        low = len(ra) < 3
        if low:
            s.sendall(b":U#")      # high precision for this query, then back as it was
            ra = ask(":GR#")
        d = ask(":GD#")
        if low:
            s.sendall(b":U#")
    dec = abs(d[0]) + d[1] / 60.0 + d[2] / 3600.0
    return (ra[0] + ra[1] / 60.0 + ra[2] / 3600.0) * 15.0, math.copysign(dec, d[0])


def date_to_j2000(ra, dec, t=None):
    """Apparent place of date (degrees) back to the mean place of J2000: less annual aberration,
    less nutation (main terms), then precession (IAU 1976)."""
    T = ((t or time.time()) / 86400.0 + 2440587.5 - 2451545.0) / 36525.0
    r, d, D = math.radians(ra), math.radians(dec), math.radians
    eps = D(23.439291 - 0.0130042 * T)
    M = D(357.52911 + 35999.05029 * T)
    sun = D(280.46646 + 36000.76983 * T + 1.914602 * math.sin(M) + 0.019993 * math.sin(2 * M))
    k = D(20.49552 / 3600)
    r += k * (math.cos(r) * math.cos(sun) * math.cos(eps) + math.sin(r) * math.sin(sun)) / math.cos(d)
    d += k * (math.cos(sun) * (math.sin(eps) * math.cos(d) - math.sin(r) * math.sin(d) * math.cos(eps))
              + math.cos(r) * math.sin(d) * math.sin(sun))
    om, L, Lm = D(125.04452 - 1934.136261 * T), D(280.4665 + 36000.7698 * T), D(218.3165 + 481267.8813 * T)
    dpsi = D((-17.20 * math.sin(om) - 1.32 * math.sin(2 * L) - 0.23 * math.sin(2 * Lm) + 0.21 * math.sin(2 * om)) / 3600)
    deps = D((9.20 * math.cos(om) + 0.57 * math.cos(2 * L) + 0.10 * math.cos(2 * Lm) - 0.09 * math.cos(2 * om)) / 3600)
    r, d = (r - (math.cos(eps) + math.sin(eps) * math.sin(r) * math.tan(d)) * dpsi + math.cos(r) * math.tan(d) * deps,
            d - math.sin(eps) * math.cos(r) * dpsi - math.sin(r) * deps)
    zeta, z, th = (D((c1 * T + c2 * T * T + c3 * T ** 3) / 3600) for c1, c2, c3 in
                   ((2306.2181, 0.30188, 0.017998), (2306.2181, 1.09468, 0.018203), (2004.3109, -0.42665, -0.041833)))
    # Inverse of the rotation J2000 -> date: RA less z, rotate by -theta, RA less zeta.
    a, b = r - z, d
    x = math.cos(th) * math.cos(b) * math.cos(a) + math.sin(th) * math.sin(b)
    y = math.cos(b) * math.sin(a)
    zz = -math.sin(th) * math.cos(b) * math.cos(a) + math.cos(th) * math.sin(b)
    return math.degrees(math.atan2(y, x) - zeta) % 360.0, math.degrees(math.asin(zz))


def sky_stars(w, h, ra0, dec0, scale, maglimit, exptime):
    """Catalogue stars (x, y, peak) as a camera centred on (ra0, dec0) J2000 sees them."""
    radius = math.hypot(w, h) * scale / 7200.0 + 0.05
    out = subprocess.run(["query-starkd", "-t", "MAG_VT", "-r", str(ra0), "-d", str(dec0), "-R", str(radius),
                          "/usr/share/astrometry/index-tycho2-10.littleendian.fits"], capture_output=True, text=True).stdout
    a0, d0, s = math.radians(ra0), math.radians(dec0), math.radians(scale / 3600.0)
    stars = []
    for line in out.splitlines():
        if not line[:1].isdigit():
            continue
        ra, dec, mag = (float(v) for v in line.split(","))
        if mag > maglimit:
            continue
        a, d = math.radians(ra), math.radians(dec)
        c = math.sin(d0) * math.sin(d) + math.cos(d0) * math.cos(d) * math.cos(a - a0)
        xi = math.cos(d) * math.sin(a - a0) / c
        eta = (math.cos(d0) * math.sin(d) - math.sin(d0) * math.cos(d) * math.cos(a - a0)) / c
        stars.append(((w - 1) / 2.0 - xi / s, (h - 1) / 2.0 + eta / s,
                      min(60000.0, 3000.0 * exptime * 10 ** (-0.4 * (mag - 7)))))
    return stars


def sky_image(server, w, h, n, secs):
    """The true field around the mount: its reported position plus the offset."""
    ra, dec = lx200_position(server.lx200)
    ra, dec = date_to_j2000((ra + server.offset[0] / 60.0) % 360.0, dec + server.offset[1] / 60.0)
    return render(w, h, n, secs, stars=sky_stars(w, h, ra, dec, server.scale * server.size[0] / w, server.maglimit, secs))


class IPCamera(socketserver.StreamRequestHandler):
    """One client connection: one reply per command line."""

    def handle(self):
        self.flags, self.until, self.target, self.image = IDLE, 0, None, None
        self.sub, self.n = (0, 0, 1, 1), 0
        for raw in self.rfile:
            words = raw.decode("ascii", "replace").split()
            if not words:
                continue
            cmd = words[0]
            self.tick()
            if cmd == "StartExposure" and len(words) >= 5:
                secs, binning = float(words[2]), max(1, int(float(words[4])))
                self.target, self.n = words[1], self.n + 1
                w, h = self.server.size[0] // binning, self.server.size[1] // binning
                x, y, lw, lh = self.sub
                shape, done = (max(8, int(w * lw)), max(8, int(h * lh)), self.n, secs), []
                self.done = done
                make = (lambda: sky_image(self.server, *shape)) if self.server.lx200 else (lambda: render(*shape))
                threading.Thread(target=lambda: done.append(make()), daemon=True).start()
                self.flags, self.until = EXPOSING, time.time() + secs
            elif cmd == "TransferTheImage":
                payload = self.image or b""
                self.image = None
                self.flags = READY | IDLE
                self.reply(payload)
                continue
            elif cmd == "SetSubFrame":
                self.sub = (0, 0, 1, 1) if words[1:2] == ["Full"] else tuple(float(v) for v in words[1:5])
            self.reply(("%d;%s;" % (self.flags, cmd)).encode("ascii"))

    def tick(self):
        """Ends an exposure whose time is up: the image goes to the buffer or to the file."""
        if self.flags & EXPOSING and time.time() >= self.until and self.done:
            self.image = self.done[0]
            if self.target == "XFR":
                self.flags = INBUFFER
            else:
                try:
                    with open(self.target, "wb") as f:
                        f.write(self.image)
                    self.flags = READY | IDLE
                except OSError:
                    self.flags = ERROR | IDLE
                self.image = None

    def reply(self, payload):
        self.wfile.write(b"PacketHeader" + struct.pack("<i", 16 + len(payload)) + payload)
        self.wfile.flush()


class Http(BaseHTTPRequestHandler):
    def do_GET(self):
        q = urllib.parse.parse_qs(urllib.parse.urlparse(self.path).query)
        w, h = self.server.size
        if "Pixels" in q:
            w, h = (min(2048, int(float(v))) for v in q["Pixels"][0].split(",")[:2])
        ra = dec = None
        if "position" in q:
            ra, dec = (float(v) for v in q["position"][0].split(",")[:2])
        body = render(w, h, hash((ra, dec)) if ra is not None else time.time(), 1.0, ra, dec)
        self.send_response(200)
        self.send_header("Content-Type", "application/fits")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


class TcpServer(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("--ip", type=int, default=1962)
    ap.add_argument("--http", type=int, default=8990)
    ap.add_argument("--host", default="127.0.0.1")
    ap.add_argument("--size", type=int, nargs=2, default=[512, 512])
    ap.add_argument("--lx200", type=int, default=0)
    ap.add_argument("--offset", type=float, nargs=2, default=[0.0, 0.0])
    ap.add_argument("--scale", type=float, default=14.0)
    ap.add_argument("--maglimit", type=float, default=12.0)
    a = ap.parse_args()
    servers = []
    if a.ip:
        servers.append(TcpServer((a.host, a.ip), IPCamera))
    if a.http:
        servers.append(ThreadingHTTPServer((a.host, a.http), Http))
    for s in servers:
        s.size, s.lx200, s.offset, s.scale, s.maglimit = tuple(a.size), a.lx200, a.offset, a.scale, a.maglimit
        threading.Thread(target=s.serve_forever, daemon=True).start()
    print("camsim ready ip=%s http=%s" % (a.ip, a.http), flush=True)
    while True:
        time.sleep(3600)


if __name__ == "__main__":
    main()
