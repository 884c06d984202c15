#!/usr/bin/env python3
# Stand-in for the outside services the reader talks to, so that runs and tests stay on this machine.
# - HTTP, reached through the proxy setting (http_proxy=http://127.0.0.1:PORT): the weather upload services
#   (Weather Underground RapidFire, PWSweather, WeatherBug, AcuLink and the console registration), the NWS
#   alert feeds, county lists, zone catalogue and point forecasts, the Environment Canada alert feeds and
#   region lists, and the maker's servers (licence, forum ID check, update check, usage report, ticket,
#   news, downloads). Uploads are checked and recorded; feeds and lists are built from stubs/data.
# - SMTP: a loopback mail sink; each message received is stored as a file.
# - APRS-IS (CWOP), optional: records each packet sent after the login.
# Usage: python3 stubs/services.py --http 8899 --smtp 2525 [--aprs 14580] --dir <state folder>
# The state folder gets requests.log (one line per HTTP request), mail/*.eml, aprs.log and tickets.log.
import argparse, base64, datetime, http.server, os, re, socketserver, threading, urllib.parse
from xml.sax.saxutils import escape

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
STATE = "."
LOCK = threading.Lock()
MAKER = {"vls.example", "license.nimbus.example", "licensing.example", "updates.example", "news.example"}
NUMERIC = ("tempf", "humidity", "dewptf", "winddir", "windspeedmph", "windgustmph", "windgustdir", "baromin",
	"rainin", "dailyrainin", "monthlyrainin", "yearlyrainin", "tempfhi", "tempflo", "winddir_avg2m",
	"windspdmph_avg2m", "windgustdir_10m", "windgustmph_10m", "windspeed", "rainfall", "temperature", "rssi")


def now():
	return datetime.datetime.now().isoformat(timespec="seconds")


def record(name, line):
	with LOCK, open(os.path.join(STATE, name), "a", encoding="utf-8") as f:
		f.write(now() + "\t" + line.replace("\r", " ").replace("\n", " ") + "\n")


def rows(name):
	"""Lines of a data file split on '|', without blanks and '#' comments."""
	path = os.path.join(DATA, name)
	if not os.path.exists(path):
		return []
	with open(path, encoding="utf-8") as f:
		return [l.rstrip("\r\n").split("|") for l in f if l.strip() and not l.startswith("#")]


def bad_fields(q, required):
	"""The first problem with an upload's query: a required field missing, a date or a number unreadable."""
	for k in required:
		if not q.get(k, "").strip():
			return k
	d = q.get("dateutc", "now")
	if d != "now":
		try:
			datetime.datetime.strptime(d, "%Y-%m-%d %H:%M:%S")
		except ValueError:
			return "dateutc"
	for k in NUMERIC:
		if k in q and not re.fullmatch(r"-?\d+(\.\d+)?", q[k]):
			return k
	return None


# ---- weather uploads: each answers the text the reader looks for, or the service's error text
def wu(q, body):
	b = bad_fields(q, ("ID", "PASSWORD", "dateutc"))
	if b in ("ID", "PASSWORD"):
		return 200, "INVALIDPASSWORDID|Password and/or id are incorrect\n"
	return 200, ("ERROR: bad or missing " + b + "\n") if b else "success\n"


def pws(q, body):
	b = bad_fields(q, ("ID", "PASSWORD", "dateutc", "action"))
	if b == "ID":
		return 200, "ERROR: Not a valid Station ID\n"
	if b == "PASSWORD":
		return 200, "ERROR: Not a valid Password\n"
	return 200, ("ERROR: bad or missing " + b + "\n") if b else "Data Logged and posted in METAR mirror.\n"


def wb(q, body):
	b = bad_fields(q, ("ID", "Key", "num", "dateutc"))
	return 200, ("ERROR: bad or missing " + b + "\n") if b else "Successfully Received QueryString Data\n"


def aculink(q, body):
	need = {"5N1x31": ("sensor", "windspeed", "winddir", "rainfall", "battery"),
		"5N1x38": ("sensor", "windspeed", "temperature", "humidity", "battery"), "register": ()}
	mt = q.get("mt", "")
	if not re.fullmatch(r"[0-9A-Fa-f]{12}", q.get("id", "")):
		return 200, '{"success": 0, "error": "unknown console id"}'
	if mt not in need:
		return 200, '{"success": 0, "error": "unknown message type"}'
	b = bad_fields(q, need[mt])
	return 200, ('{"success": 0, "error": "bad or missing %s"}' % b) if b else '{"success": 1}'


# ---- NWS and Environment Canada
def feed(url, title, entries, none_title):
	"""An Atom feed of (id, title, link, summary) alerts; with none, the one "nothing in effect" entry the services send."""
	stamp = datetime.datetime.now(datetime.timezone.utc).strftime("%Y-%m-%dT%H:%M:%SZ")
	out = ['<?xml version="1.0" encoding="UTF-8"?>\n<feed xmlns="http://www.w3.org/2005/Atom">',
		"<id>%s</id><title>%s</title><updated>%s</updated><author><name>stand-in</name></author>" % (escape(url), escape(title), stamp)]
	for i, t, link, s in entries or [(url, none_title, url, "")]:
		out.append('<entry><id>%s</id><updated>%s</updated><title>%s</title><link href="%s"/><summary>%s</summary></entry>'
			% (escape(i), stamp, escape(t), escape(link), escape(s)))
	return 200, "\n".join(out + ["</feed>\n"]), "application/atom+xml"


def alerts_for(code, link):
	"""Alerts in effect for a county, zone or region code: data/alerts.txt rows "code|alert id|title|summary"."""
	return [(link(r[1]), r[2], link(r[1]), r[3] if len(r) > 3 else "") for r in rows("alerts.txt") if r[0] == code]


def nws_feed(q):
	code = q.get("x", "")
	place = [r for r in rows("counties.txt") if r[1] == code] + [[z[0], code, z[3], z[0]] for z in rows("zones.dbx") if z[0] + "Z" + z[1] == code]
	if not place:
		return 404, "No such county or zone\n"
	name = "%s (%s) %s" % (place[0][2], code, place[0][3])
	return feed("http://alerts.weather.gov/cap/wwaatmget.php?x=" + code, "Current Watches, Warnings and Advisories for " + name
		+ " Issued by the National Weather Service",
		alerts_for(code, lambda i: "http://alerts.weather.gov/cap/wwacapget.php?x=" + i), "There are no active watches, warnings or advisories")


def county_list(st):
	# The page lists each county of the state as one tag whose title reads "County (CODE) State - County".
	items = ["<input type='checkbox' name='x' value='%s' title='%s (%s) %s - County'>" % (r[1], r[2], r[1], r[3])
		for r in rows("counties.txt") if r[0].lower() == st]
	return 200, ("<html><head><title>Watches, Warnings or Advisories by County</title></head><body>\n<!-- begin HEADER3 -->"
		"<h3>Select counties</h3><!-- end HEADER3 -->\n" + "\n".join(items) + "\n<!-- begin HEADER4 --><p>" + st.upper()
		+ "</p><!-- end HEADER4 -->\n</body></html>\n"), "text/html"


def ec_feed(code):
	place = [r for r in rows("ec_regions.txt") if r[1] == code]
	if not place:
		return 404, "No such region\n"
	return feed("http://weather.gc.ca/rss/battleboard/%s_e.xml" % code, place[0][2] + " - Weather Alerts - Environment Canada",
		alerts_for(code, lambda i: "http://weather.gc.ca/warnings/report_e.html?%s#%s" % (code, i)), "No watches or warnings in effect, " + place[0][2])


def ec_regions(prov):
	areas = ['<area shape="rect" coords="0,0,10,10" href="/warnings/report_e.html?%s" alt="%s">' % (r[1], escape(r[2]))
		for r in rows("ec_regions.txt") if r[0] == prov]
	return 200, ("<html><head><title>Alerts - Environment Canada</title></head><body>\n<img src=\"/images/%s.png\" usemap=\"#prov\">\n"
		'<map name="prov" id="prov">\n' % prov + "\n".join(areas) + "\n</map>\n</body></html>\n"), "text/html"


def forecast(q):
	"""The forecast page for the catalogue zone nearest the point asked for (within a quarter degree)."""
	try:
		lat, lon = float(q.get("lat", "")), float(q.get("lon", ""))
	except ValueError:
		return 400, "Bad latitude or longitude\n"
	near = sorted(((float(z[9]) - lat) ** 2 + (float(z[10]) - lon) ** 2, z) for z in rows("zones.dbx"))
	path = near and near[0][0] <= 0.0625 and os.path.join(DATA, "forecast", near[0][1][4] + ".txt")
	if not path or not os.path.exists(path):
		return 404, "No forecast for this point\n"
	with open(path, encoding="utf-8") as f:
		lines = [l.strip() for l in f if l.strip()]
	z = near[0][1]
	periods = "".join("<b>%s: </b>%s<br><br>" % tuple(escape(p).split(": ", 1)) for p in lines[1:])
	return 200, ("<html><head><title>Text forecast for %s</title></head><body>\n<table><tr><td><b>%s (%s) %.2fN %.2fW</b></td>"
		"<td><b>Last Update: </b>    %s</td></tr></table>\n<hr>\n<div class=\"detailed-forecast\">\n%s\n<hr>\n<p>Zone %s</p></body></html>\n"
		% (escape(z[3]), escape(z[3]), z[4], lat, -lon, escape(lines[0]), periods, z[4])), "text/html"


# ---- the maker's servers; requests look like /CMD&<machine>&<credential>&...
def maker(path, headers):
	parts = urllib.parse.unquote(path.lstrip("/")).split("&")
	cmd, signed = parts[0], len(parts) > 2 and parts[1] != "" and parts[2] != ""
	if cmd == "VAL":
		return 200, "VALID" if signed else "INVALID"
	if cmd == "VER":
		if not signed:
			return 200, "INVALID USER"
		m = re.search(r"Check ([0-9][0-9.]*);", headers.get("User-Agent", ""))
		v = m.group(1) if m else "0.0.0.0"
		while len(v) < 7:
			v += ".0"
		return 200, v
	if cmd == "FEA":
		return 200, "OK"
	if cmd == "TKT":
		if not signed:
			return 200, "INVALID USER"
		record("tickets.log", "\t".join(parts[1:2] + parts[3:]))
		with open(os.path.join(STATE, "tickets.log"), encoding="utf-8") as f:
			return 200, "POSTED %d" % (1000 + sum(1 for _ in f))
	if cmd == "NEW":
		return 200, urllib.parse.quote("|".join("^".join(r[:2]) for r in rows("news.txt")), safe="")
	if cmd in ("DLU", "LDB"):
		return 403, "Download refused\n"
	return 404, "Not found\n"


def route(method, host, path, q, body, headers):
	if host == "rtupdate.wunderground.com" and path == "/weatherstation/updateweatherstation.php":
		return wu(q, body)
	if host == "www.pwsweather.com" and path == "/pwsupdate/pwsupdate.php":
		return pws(q, body)
	if host == "data.backyard2.weatherbug.com" and path == "/data/livedata.aspx":
		return wb(q, body)
	if host in ("www.acu-link.com", "www.console-registry.example") and path == "/messages/" and method == "POST":
		if (q.get("mt") == "register") != (host == "www.console-registry.example"):
			return 200, '{"success": 0, "error": "unknown message type"}'
		return aculink(q, body)
	if host == "alerts.weather.gov" and path == "/cap/wwaatmget.php":
		return nws_feed(q)
	m = re.fullmatch(r"/cap/([a-z]{2})\.php", path)
	if host == "alerts.weather.gov" and m and q.get("x") == "3":
		return county_list(m.group(1))
	m = re.fullmatch(r"/rss/battleboard/(\w+)_e\.xml", path)
	if host == "weather.gc.ca" and m:
		return ec_feed(m.group(1))
	if host == "weather.gc.ca" and path == "/warnings/index_e.html" and re.fullmatch(r"[a-z]{2,3}", q.get("prov", "")):
		return ec_regions(q["prov"])
	if host == "www.nws.noaa.gov" and path == "/geodata/catalog/wsom/data/bp12jn14.dbx":
		with open(os.path.join(DATA, "zones.dbx"), encoding="utf-8") as f:
			return 200, f.read()
	if host == "forecast.weather.gov" and path == "/MapClick.php":
		return forecast(q)
	if host == "licenses.example":
		return 200, ""          # no licence is held for any machine
	return 404, "Not found\n"


class Http(http.server.BaseHTTPRequestHandler):
	protocol_version = "HTTP/1.1"

	def answer(self):
		u = urllib.parse.urlsplit(self.path)
		host = (u.hostname or self.headers.get("Host", "").split(":")[0]).lower()
		n = int(self.headers.get("Content-Length") or 0)
		body = self.rfile.read(n).decode("utf-8", "replace") if n else ""
		q = dict(urllib.parse.parse_qsl(u.query, keep_blank_values=True))
		r = route(self.command, host, u.path, q, body, self.headers) if host not in MAKER else \
			maker(u.path + ("?" + u.query if u.query else ""), self.headers)
		status, text, ctype = r if len(r) == 3 else r + ("text/plain",)
		record("requests.log", "\t".join((self.command, host, u.path, u.query, body, str(status), text[:60])))
		data = text.encode("utf-8")
		self.send_response(status)
		self.send_header("Content-Type", ctype + "; charset=utf-8")
		self.send_header("Content-Length", str(len(data)))
		self.end_headers()
		self.wfile.write(data)

	do_GET = do_POST = answer

	def do_CONNECT(self):
		record("requests.log", "CONNECT\t" + self.path + "\t\t\t\t403\trefused")
		self.send_error(403, "No tunnels here")

	def log_message(self, *a):
		pass


class Smtp(socketserver.StreamRequestHandler):
	"""Enough SMTP for SmtpClient: EHLO/HELO, AUTH LOGIN/PLAIN (any user accepted), MAIL, RCPT, DATA, RSET, NOOP, QUIT."""

	def say(self, text):
		self.wfile.write((text + "\r\n").encode())

	def line(self):
		return self.rfile.readline().decode("utf-8", "replace").rstrip("\r\n")

	def handle(self):
		helo, sender, rcpts, user = False, None, [], ""
		self.say("220 localhost ESMTP mail sink")
		while True:
			cmd = self.line()
			if not cmd:
				return
			verb, arg = (cmd.split(" ", 1) + [""])[:2]
			verb = verb.upper()
			if verb == "EHLO":
				helo = True
				self.say("250-localhost\r\n250-AUTH LOGIN PLAIN\r\n250-8BITMIME\r\n250 SIZE 10485760")
			elif verb == "HELO":
				helo = True
				self.say("250 localhost")
			elif verb == "AUTH":
				mech = arg.split(" ")
				try:
					if mech[0].upper() == "PLAIN":
						if len(mech) < 2:
							self.say("334 ")
							mech.append(self.line())
						plain = base64.b64decode(mech[1] + "==").decode().split("\0")
						user = plain[1] if len(plain) == 3 else ""
						self.say("235 Authenticated" if user else "535 Authentication failed")
					elif mech[0].upper() == "LOGIN":
						if len(mech) < 2:
							self.say("334 VXNlcm5hbWU6")
							mech.append(self.line())
						user = base64.b64decode(mech[1] + "==").decode()
						self.say("334 UGFzc3dvcmQ6")
						self.line()
						self.say("235 Authenticated" if user else "535 Authentication failed")
					else:
						self.say("504 Unrecognized authentication type")
				except (ValueError, IndexError):
					self.say("501 Bad authentication data")
			elif verb == "MAIL" and arg.upper().startswith("FROM:"):
				if not helo:
					self.say("503 Send HELO first")
					continue
				sender, rcpts = arg[5:].strip().split(" ")[0], []
				self.say("250 OK")
			elif verb == "RCPT" and arg.upper().startswith("TO:"):
				to = arg[3:].strip()
				if sender is None:
					self.say("503 Need MAIL first")
				elif not re.fullmatch(r"<[^<>@\s]+@[^<>@\s]+>", to):
					self.say("501 Bad recipient address")
				else:
					rcpts.append(to)
					self.say("250 OK")
			elif verb == "DATA":
				if not rcpts:
					self.say("503 Need RCPT first")
					continue
				self.say("354 End data with <CR><LF>.<CR><LF>")
				msg = []
				while True:
					l = self.rfile.readline()
					if not l or l.rstrip(b"\r\n") == b".":
						break
					msg.append(l[1:] if l.startswith(b".") else l)
				with LOCK:
					os.makedirs(os.path.join(STATE, "mail"), exist_ok=True)
					name = os.path.join(STATE, "mail", "%s-%d.eml" % (datetime.datetime.now().strftime("%Y%m%d%H%M%S%f"), len(os.listdir(os.path.join(STATE, "mail")))))
					with open(name, "wb") as f:
						f.write(("X-Envelope-From: %s\r\nX-Envelope-To: %s\r\nX-Auth-User: %s\r\n" % (sender, ", ".join(rcpts), user)).encode() + b"".join(msg))
				sender, rcpts = None, []
				self.say("250 OK stored " + os.path.basename(name))
			elif verb in ("RSET", "NOOP"):
				sender, rcpts = (None, []) if verb == "RSET" else (sender, rcpts)
				self.say("250 OK")
			elif verb == "QUIT":
				self.say("221 Bye")
				return
			else:
				self.say("502 Command not implemented")


def passcode(call):
	"""The APRS-IS passcode of a callsign (the SSID is not part of it)."""
	call, h = call.split("-")[0].upper(), 0x73E2
	for i in range(0, len(call), 2):
		h ^= ord(call[i]) << 8
		if i + 1 < len(call):
			h ^= ord(call[i + 1])
	return h & 0x7FFF


class Aprs(socketserver.StreamRequestHandler):
	"""APRS-IS: banner, login line ("user CALL pass CODE vers ..."), logresp, then packets, each recorded."""
	WX = re.compile(r"[A-Z0-9-]+>APRS,TCPIP\*:@\d{6}z\d{4}\.\d\d[NS]/\d{5}\.\d\d[EW]_\d{3}/\d{3}g\d{3}t-?\d{2,3}(r\d{3})?(p\d{3})?(P\d{3})?h\d\db\d{5}")

	def handle(self):
		self.wfile.write(b"# aprs stand-in\r\n")
		login = self.rfile.readline().decode("ascii", "replace").split()
		if len(login) < 4 or login[0] != "user" or login[2] != "pass":
			self.wfile.write(b"# invalid login\r\n")
			return
		ok = login[3] == str(passcode(login[1]))
		self.wfile.write(("# logresp %s %s, server STANDIN\r\n" % (login[1], "verified" if ok else "unverified")).encode())
		for l in self.rfile:
			p = l.decode("ascii", "replace").strip()
			if p and not p.startswith("#"):
				record("aprs.log", "\t".join((login[1], "verified" if ok else "unverified", "ok" if self.WX.match(p) else "bad", p)))


class Server(socketserver.ThreadingMixIn, socketserver.TCPServer):
	daemon_threads = allow_reuse_address = True


def main():
	global STATE
	a = argparse.ArgumentParser(description="Stand-in for the reader's outside services")
	a.add_argument("--http", type=int, default=8899)
	a.add_argument("--smtp", type=int, default=2525)
	a.add_argument("--aprs", type=int, default=0)
	a.add_argument("--dir", default=os.environ.get("SERVICES_DIR", "."))
	o = a.parse_args()
	STATE = o.dir
	os.makedirs(STATE, exist_ok=True)
	servers = [http.server.ThreadingHTTPServer(("127.0.0.1", o.http), Http), Server(("127.0.0.1", o.smtp), Smtp)]
	if o.aprs:
		servers.append(Server(("127.0.0.1", o.aprs), Aprs))
	for s in servers[1:]:
		threading.Thread(target=s.serve_forever, daemon=True).start()
	print("services listening: http 127.0.0.1:%d smtp 127.0.0.1:%d%s state %s" % (o.http, o.smtp,
		" aprs 127.0.0.1:%d" % o.aprs if o.aprs else "", os.path.abspath(STATE)), flush=True)
	servers[0].serve_forever()


if __name__ == "__main__":
	main()
